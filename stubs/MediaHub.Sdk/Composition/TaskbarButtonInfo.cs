// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// TaskbarButtonInfo: a button a plug-in adds to a taskbar row: how to make it and its balloon
// tips, its place (Priority) and width.

using System.Collections.Generic;

namespace Elnolin.Sdk.Composition
{
    public class TaskbarButtonInfo
    {
        public IElementFactory Factory { get; set; }

        public IEnumerable<IElementFactory> BalloonTipFactories { get; set; }

        public int Priority { get; set; }

        public double ButtonWidth { get; set; }
    }
}
