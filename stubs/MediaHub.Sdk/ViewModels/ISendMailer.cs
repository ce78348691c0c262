// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ISendMailer: a view model whose selected items can be sent by mail.

namespace Elnolin.Sdk.ViewModels
{
    public interface ISendMailer
    {
    }
}
