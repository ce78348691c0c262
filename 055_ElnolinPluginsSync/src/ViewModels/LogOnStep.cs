/*
 * Three log-on stages, implicitly numbered 0, 1, 2 in order.
 */
namespace Elnolin.Plugins.Sync.ViewModels
{
    public enum LogOnStep
    {
        BeforeLogOn,
        AmongLogOn,
        AfterLogOn
    }
}
