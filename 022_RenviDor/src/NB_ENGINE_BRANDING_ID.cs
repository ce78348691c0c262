/*
 * Engine branding identifiers; UNDEFINED is zero, and NONE, at value 4, is a separate member.
 */
#pragma warning disable 1591

namespace RenviDor
{
    public enum NB_ENGINE_BRANDING_ID
    {
        NB_ENGINE_BRANDING_UNDEFINED,
        NB_ENGINE_BRANDING_NEROMULTIMEDIASUITE10,
        NB_ENGINE_BRANDING_NEROBACKITUPANDBURN,
        NB_ENGINE_BRANDING_NEROVISIONXTRA,
        NB_ENGINE_BRANDING_NONE,
    }
}

#pragma warning restore 1591
