/*
 * Enum with a single member, Unknown, whose value is 0.
 */
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.ViewModels
{
    public enum HDDPriorityOption
    {
        Unknown
    }
}
