/*
 * Log-on failure codes; InvalidUserOrPassword, left unnumbered, takes value 4.
 */
namespace Elnolin.Plugins.Sync.ViewModels
{
    public enum LogOnErrorCode
    {
        None = 0,
        UserIsRequired = 1,
        PasswordIsRequired = 2,
        UserIsNotActivated = 3,
        InvalidUserOrPassword,
    }
}
