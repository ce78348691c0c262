/*
 * Declares a single check that reports success or failure as a boolean.
 */
namespace MITETOR.Utils.Client.Interface
{
    public interface IValidator
    {
        bool Validate();
    }
}
