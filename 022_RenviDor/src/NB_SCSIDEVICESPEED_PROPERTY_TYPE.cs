/*
 * Speed property keys start at 0x10000 (65536), so zero is never one of them; each later member
 * adds one, up to 0x10006.
 */
namespace RenviDor
{
    public enum NB_SCSIDEVICESPEED_PROPERTY_TYPE
    {
        NB_SCSIDEVICESPEED_PROPERTY_XSPEED = 0x10000,
        NB_SCSIDEVICESPEED_PROPERTY_KBSPEED = 0x10001,
        NB_SCSIDEVICESPEED_PROPERTY_DVD_SPEED = 0x10002,
        NB_SCSIDEVICESPEED_PROPERTY_DDCD_SPEED = 0x10003,
        NB_SCSIDEVICESPEED_PROPERTY_CD_SPEED = 0x10004,
        NB_SCSIDEVICESPEED_PROPERTY_BLURAY_SPEED = 0x10005,
        NB_SCSIDEVICESPEED_PROPERTY_HDDVD_SPEED = 0x10006
    }
}
