// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// GuidedWorkflowHelper: starts the guided workflow (the step markers over the main window). The
// host exports the start of its guide as an Action under the contract name "GuidedWorkflow.Start";
// without a host that exports it, no guide starts.

using System;

namespace Elnolin.Sdk.Helper
{
    public static class GuidedWorkflowHelper
    {
        public static void StartGuide()
        {
            var startGuide = CompositionHelper.Default.Container.GetExportedValueOrDefault<Action>("GuidedWorkflow.Start");
            if (startGuide != null)
            {
                startGuide();
            }
        }
    }
}
