/*
 * Installation kinds numbered 0 to 4 in declared order; the zero member is the default.
 */
#pragma warning disable 1591

namespace RenviDor
{
    public enum NB_ENGINE_PRODUCT_INSTALLATION_TYPE
    {
        NB_ENGINE_PRODUCT_INSTALLATION_UNKNOW,
        NB_ENGINE_PRODUCT_INSTALLATION_RETAIL,
        NB_ENGINE_PRODUCT_INSTALLATION_TRAIL,
        NB_ENGINE_PRODUCT_INSTALLATION_ESSENTIALS,
        NB_ENGINE_PRODUCT_INSTALLATION_AUTOBACKUP_ESSENTIALS,
    }
}

#pragma warning restore 1591
