/*
 * Three-way answer to whether recoding can start: yes, no or cancel.
 */
namespace Ellemex.Recode.ViewModels
{
    public enum RecodeCanStart
    {
        Yes,
        No,
        Cancel
    }
}
