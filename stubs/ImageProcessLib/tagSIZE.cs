// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// tagSIZE: a size in pixels.

namespace ImageProcessLib
{
    public struct tagSIZE
    {
        public int cx;
        public int cy;
    }
}
