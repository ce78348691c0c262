/*
 * Resize-edge flags where each corner ORs its two edges, e.g. SizeNW 0x9 = SizeN 0x1 | SizeW 0x8.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace EvdaZa.Controls
{
	[Flags]
	public enum Directions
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
