/*
 * A named skin piece that adds itself to or removes itself from a ResourceDictionary.
 */
using System.Windows;

namespace Ellemex.Framework.UXLibrary.Skins {
    public interface ISkinPart {
		string Name { get; }

		void Remove (ResourceDictionary rd);

		void Add (ResourceDictionary rd);
	}
}
