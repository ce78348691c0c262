using Ellemex.Recode.CommonContracts.Encoding;

namespace Ellemex.Framework.Toolkit.Devices
{
    /// <summary>
    /// The names the transcoder gives the kinds of acceleration hardware (TranscodeHelper compares
    /// them with the names its hardware list reports); they are the values of its
    /// HardwareAcceleration property (PttEncoderPropertyFactory.CreateHWAModeProperty).
    /// </summary>
    public static class HardwareAccelerationModeExtensions
    {
        public static string ToEllemexGuid(this HardwareAccelerationMode mode)
        {
            switch (mode)
            {
                case HardwareAccelerationMode.Nvidia:
                    return "HardwareAcceleration.NVidiaCuda";
                case HardwareAccelerationMode.Intel:
                    return "HardwareAcceleration.IntelMsdk";
                case HardwareAccelerationMode.ATI:
                    return "HardwareAcceleration.AtiStream";
                default:
                    return "HardwareAcceleration.None";
            }
        }
    }
}
