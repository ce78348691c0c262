// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// tagRECT: a rectangle in pixels.

namespace ImageProcessLib
{
    public struct tagRECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
}
