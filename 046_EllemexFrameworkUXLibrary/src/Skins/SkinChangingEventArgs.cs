using System.Windows;

namespace Ellemex.Framework.UXLibrary.Skins {
	/// <summary>
	/// SkinChangingEventArgs arguments, may include Cancel option
	/// </summary>
    public class SkinChangingEventArgs : OldNewSkinEventArgs {
		private bool cancel;
		
		/// <summary>
		/// Gets or sets Cancel property
		/// </summary>
		public bool Cancel {
			get {
				return cancel;
			}
			// Cancel can only be turned on; once a handler sets true, a later false from another
			// handler has no effect.
			set {
				if (value) {
					cancel = true;
				}
			}
		}
		
		internal SkinChangingEventArgs(ISkinInfo oldSkin, ISkinInfo newSkin, ResourceDictionary rd) : base(oldSkin, newSkin, rd) {
		}
    }
}
