/*
 * Drag-drop scroll and insert axis flags; combined values are ORs, e.g. BothHorizontal 5 =
 * HorizontalScroll 1 | HorizontalInsert 4.
 */
using System;

namespace EvdaZa
{
    [Flags]
    public enum DragDropOrientations
    {
        None = 0,
        HorizontalScroll = 1,
        VerticalScroll = 2,
        HorizontalInsert = 4,
        VerticalInsert = 8,
        BothHorizontal = 5,
        BothVertical = 10,
        WrapVertical = 6
    }
}
