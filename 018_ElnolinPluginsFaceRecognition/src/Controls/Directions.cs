using System;

namespace Elnolin.Plugins.FaceRecognition.Controls
{
    /// <summary>
    /// The edges a sizing handle of the face box moves (corners are two edges).
    /// </summary>
    [Flags]
    internal enum Directions
    {
        SizeN = 0x1,
        SizeE = 0x2,
        SizeS = 0x4,
        SizeW = 0x8,
        SizeNW = 0x9,
        SizeNE = 0x3,
        SizeSW = 0xc,
        SizeSE = 0x6,
        SizeAll = 0xf
    }
}
