/*
 * Optical disc kinds; eNBDiscUndefined is zero, and eNBMiniCD is last at 8.
 */
#pragma warning disable 1591

namespace RenviDor
{
    public enum NB_Disc_Type
    {
        eNBDiscUndefined,
        eNBCD,
        eNBDVD,
        eNBDVDR9,
        eNBBluRay,
        eNBHD_DVD,
        eNBHD_DVDRAM,
        eNBHD_DVDDL,
        eNBMiniCD,
    }
}

#pragma warning restore 1591
