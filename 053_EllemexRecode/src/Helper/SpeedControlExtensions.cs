using NMPlaybackComponentLib;

namespace Ellemex.Recode.Helper
{
    /// <summary>
    /// Extends INMPCRTPlaybackSpeed
    /// </summary>
    public static class SpeedControlExtensions
    {
        /// <summary>
        /// Sets the speed Control to the nearest forward playback speed.
        /// </summary>
        public static bool TrySetForwardPlaybackSpeedTo(this INMPCRTPlaybackSpeed speedControl, double speed)
        {
            if (speedControl == null)
            {
                throw new System.ArgumentNullException("speedControl");
            }
            bool bOk = false;
            // The requested speed is first snapped to a speed the control supports, so the range
            // check below tests the value that would really be applied.
            double speedNearest = speedControl.GetNearestPossiblePlaybackSpeed(speed);
            // A snapped speed outside the forward range makes the call return false without
            // touching the control.
            if (speedControl.IsValidForwardPlaybackSpeed(speedNearest))
            {
                bOk = speedControl.TrySetPlaybackSpeedTo(speedNearest);
            }
            return bOk;
        }

        /// <summary>
        /// Sets the speed Control to the nearest backward playback speed.
        /// </summary>
        public static bool TrySetBackwardPlaybackSpeedTo(this INMPCRTPlaybackSpeed speedControl, double speed)
        {
            if (speedControl == null)
            {
                throw new System.ArgumentNullException("speedControl");
            }
            double speedNearest = speedControl.GetNearestPossiblePlaybackSpeed(speed);
            // The && short-circuits, so the speed is only set when the snapped value lies in the
            // backward range.
            return (speedControl.IsValidBackwardPlaybackSpeed(speedNearest) && speedControl.TrySetPlaybackSpeedTo(speedNearest));
        }

        /// <summary>
        /// Sets the speed Control to the nearest playback speed.
        /// </summary>
        public static bool TrySetPlaybackSpeedTo(this INMPCRTPlaybackSpeed speedControl, double speed)
        {
            if (speedControl == null)
            {
                throw new System.ArgumentNullException("speedControl");
            }
            bool bOk = false;
            // The speed is only set after the control reports it can take it, so an unsupported
            // speed leaves the current one in place and returns false.
            if (speedControl.CanSetPlaybackSpeed(speed))
            {
                speedControl.SetPlaybackSpeed(speed);
                bOk = true;
            }
            return bOk;
        }

        /// <summary>
        /// Returns if passed speed is a valid playback speed. Both, forward and backward playback.
        /// </summary>
        public static bool IsValidPlaybackSpeed(this INMPCRTPlaybackSpeed speedControl, double speed)
        {
            // Zero belongs to neither branch, so it is never reported as a valid speed, whatever
            // the ranges say.
            return ((speed < 0) && speedControl.IsValidBackwardPlaybackSpeed(speed)) ||
                   ((speed > 0) && speedControl.IsValidForwardPlaybackSpeed(speed));
        }

        /// <summary>
        /// Returns if passed speed is a valid playback speed for backward playback.
        /// </summary>
        public static bool IsValidBackwardPlaybackSpeed(this INMPCRTPlaybackSpeed speedControl, double speed)
        {
            if (speedControl == null)
            {
                throw new System.ArgumentNullException("speedControl");
            }
            double x1Domain_MinRate = 0;
            double x1Domain_MaxRate = 0;
            // The first pair of ranges returned is the backward range; the second pair is
            // discarded here.
            speedControl.GetPlaybackSpeedRanges(out x1Domain_MinRate, out x1Domain_MaxRate, out _, out _);
            // Both bounds are inclusive, so the range ends count as valid.
            bool bOk = (x1Domain_MinRate <= speed) && (speed <= x1Domain_MaxRate);
            return bOk;
        }

        /// <summary>
        /// Returns if passed speed is a valid playback speed for forward playback.
        /// </summary>
        public static bool IsValidForwardPlaybackSpeed(this INMPCRTPlaybackSpeed speedControl, double speed)
        {
            if (speedControl == null)
            {
                throw new System.ArgumentNullException("speedControl");
            }
            double x1DomainMinRate = 0;
            double x1DomainMaxRate = 0;
            // The second pair of ranges returned is the forward range; the first pair is discarded
            // here.
            speedControl.GetPlaybackSpeedRanges(out _, out _, out x1DomainMinRate, out x1DomainMaxRate);
            bool bOk = (x1DomainMinRate <= speed) && (speed <= x1DomainMaxRate);
            return bOk;
        }
    }
}
