/*
 * A skin that can be given a color transformation.
 */
namespace Ellemex.Framework.UXLibrary.Skins
{
    public interface ITransformableSkin {
		void SetTransformation (IMediaColorTransformation ct);
	}
}
