// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IOptionsDialog: a page of the options dialog; Apply stores its edits, Revert discards them.

namespace Elnolin.Sdk.ViewModels
{
    public interface IOptionsDialog
    {
        void Apply();

        void Revert();
    }
}
