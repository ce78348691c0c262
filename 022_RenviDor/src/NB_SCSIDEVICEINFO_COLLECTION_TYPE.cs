/*
 * Sole collection selector for SCSI device info: speeds, value 0.
 */
namespace RenviDor
{
    public enum NB_SCSIDEVICEINFO_COLLECTION_TYPE
    {
        NB_SCSIDEVICEINFO_COLLECTION_SPEED
    }
}
