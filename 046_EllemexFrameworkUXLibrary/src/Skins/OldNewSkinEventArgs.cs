using System;
using System.Windows;
using System.Text;
using System.Globalization;

namespace Ellemex.Framework.UXLibrary.Skins {
	/// <summary>
	/// Represents old and new skin events arguments
	/// </summary>
	public class OldNewSkinEventArgs : EventArgs {
		/// <summary>
		/// Gets the old skin
		/// </summary>
        public ISkinInfo OldSkin {get; private set;}

		/// <summary>
		/// Gets the new skin
		/// </summary>
        public ISkinInfo NewSkin {get; private set;}

        /// <summary>
        /// The dictionary whose skin is changing.
        /// </summary>
        public ResourceDictionary Resources { get; private set; }
		
		/// <summary>
		/// Constructor, used by derived classes in constructors.
		/// </summary>
		/// <param name="o">The old skin</param>
		/// <param name="n">The new skin</param>
		/// <param name="rd">Resources</param>
        protected OldNewSkinEventArgs(ISkinInfo o, ISkinInfo n, ResourceDictionary rd) {
            OldSkin = o;
            NewSkin = n;
            Resources = rd;
        }

        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            // Formatted as "old -> new" with the invariant culture.
            sb.AppendFormat(CultureInfo.InvariantCulture, "{0} -> {1}", OldSkin, NewSkin);
            return sb.ToString();
        }
    }
}
