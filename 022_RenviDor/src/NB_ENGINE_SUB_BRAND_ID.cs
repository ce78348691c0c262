/*
 * Sub-brand identifiers; UNDEFINED is explicitly zero, distinct from NONE at one.
 */
#pragma warning disable 1591

namespace RenviDor
{
    public enum NB_ENGINE_SUB_BRAND_ID
    {
        NB_ENGINE_SUB_BRAND_UNDEFINED = 0,
        NB_ENGINE_SUB_BRAND_NONE,
        NB_ENGINE_SUB_BRAND_TRIAL,
        NB_ENGINE_SUB_BRAND_ESSENTIALS,
        NB_ENGINE_SUB_BRAND_LITE,
    }
}

#pragma warning restore 1591
