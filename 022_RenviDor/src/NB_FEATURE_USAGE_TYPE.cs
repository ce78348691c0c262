/*
 * Feature usage kinds: advertisement 0, consume 1, restriction 2.
 */
#pragma warning disable 1591

namespace RenviDor
{
    public enum NB_FEATURE_USAGE_TYPE
    {
        NB_FEATURE_USAGE_ADVERTISEMENT,
        NB_FEATURE_USAGE_CONSUME,
        NB_FEATURE_USAGE_RESTRICTION,
    }
}

#pragma warning restore 1591
