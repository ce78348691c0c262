/*
 * Requires a long Occurrence value that callers can read and set.
 */
namespace MiniHub.ViewModels
{
    public interface ISupportOccurrence
    {   
        long Occurrence { get; set; }
    }
}
