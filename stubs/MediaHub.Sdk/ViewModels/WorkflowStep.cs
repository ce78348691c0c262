// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// WorkflowStep: a step of the guided workflow: its label and the area of the window it marks.

using System.Windows;

namespace Elnolin.Sdk.ViewModels
{
    public class WorkflowStep
    {
        public string Label { get; set; }

        public Rect Position { get; set; }
    }
}
