// Example host: the start of its guided workflow, the Action "GuidedWorkflow.Start" that the SDK's
// GuidedWorkflowHelper runs (the start page's guided project does): the main window lays the step
// markers (054's GuidedWorkflowOverlay) over itself.

using System;
using System.ComponentModel.Composition;
using System.Windows;

namespace PluginHost
{
    public class GuidedWorkflow
    {
        [Export("GuidedWorkflow.Start", typeof(Action))]
        public void Start()
        {
            var window = Application.Current.MainWindow as MainWindow;
            if (window != null)
            {
                window.StartGuide();
            }
        }
    }
}
