/*
 * Kinds of render target: D3DImage, window handle or windowless.
 */
namespace Ellemex.Recode.Helper
{
    public enum RenderingTargetType
    {
        D3DImage,
        WinHandle,
        Windowless
    }
}
