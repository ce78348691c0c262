/*
 * Patch property keys for JobDataClass Set/GetPatchProperty: validity, two paths and clear.
 */
#pragma warning disable 1591

namespace RenviDor
{
    public enum NB_BACKUP_PATCH_PROPERTY
    {
        NB_BACKUP_PATCH_PROPERTY_ISVALID,
        NB_BACKUP_PATCH_PROPERTY_ORIGINALPATH,
        NB_BACKUP_PATCH_PROPERTY_AMENDINGPATH,
        NB_BACKUP_PATCH_PROPERTY_CLEAR,
    }
}

#pragma warning restore 1591
