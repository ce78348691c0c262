/*
 * Looks up the skin part that belongs to a given skin name.
 */
namespace Ellemex.Framework.UXLibrary.Skins {

    public interface ISkinPartProvider {
		ISkinPart GetSkinPart (string skinName);
	}
}
