/*
 * Arguments for a completed skin change, carrying the old skin, the new skin and the dictionary;
 * only this assembly can create them.
 */
using System.Windows;

namespace Ellemex.Framework.UXLibrary.Skins {
	/// <summary>
	/// SkinChangedEvent arguments
	/// </summary>
	public class SkinChangedEventArgs : OldNewSkinEventArgs {
		internal SkinChangedEventArgs(ISkinInfo oldSkin, ISkinInfo newSkin, ResourceDictionary rd) : base(oldSkin, newSkin, rd) {
		}
	}
}
