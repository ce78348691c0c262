/*
 * Declares control of template scanning: starting, running and aborting a scan, with events and
 * flags that report progress and completion.
 */
using System;

namespace Ellemex.MovieWizardLibrary
{
    public interface ITemplateScanner
    {
        event EventHandler<EventArgs> TemplateScanFinished;
        event EventHandler<EventArgs> TemplatesScanned;

        bool IsAborting { get; }

        bool Scanned { get; }

        void AbortTemplateScan();
        void StartTemplateScan();
        void ScanTemplates();
    }
}
