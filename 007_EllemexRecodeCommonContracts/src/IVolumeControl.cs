/*
 * Volume control contract: a settable mute flag and volume, plus read-only minimum, maximum, small
 * and large change amounts and a volume percentage.
 */
namespace Ellemex.Recode.CommonContracts
{
    public interface IVolumeControl
    {
        bool Mute
        {
            get;
            set;
        }

        double Volume
        {
            get;
            set;
        }

        double MinVolume
        {
            get;
        }

        double MaxVolume
        {
            get;
        }

        double SmallChange
        {
            get;
        }

        double LargeChange
        {
            get;
        }

        /// <summary>
        /// Volume percentage.
        /// </summary>
        double VolumePercentage
        {
            get;
        }
    }
}
