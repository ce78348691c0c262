/*
 * Caches whether face recognition is licensed. The property runs the license lookup only on its
 * first read and returns the stored answer after that. Calling CheckFaceRecognitionLicense
 * directly repeats the lookup and refreshes the cache.
 */
using EvdaZa.Extensions;
using Ellemex.License;
using Elnolin.Sdk.Helper;

namespace Elnolin.Plugins.FaceRecognition.Helpers
{
    public static class FaceLicenseHelper
    {
        private static bool hasBeenChecked;

        private static bool isLicensed;

        /// <summary>
        /// Gets a value indicating whether is face recognition licensed.
        /// </summary>
        public static bool IsFaceRecognitionLicensed
        {
            get
            {
                if (!hasBeenChecked)
                {
                    CheckFaceRecognitionLicense();
                }

                return isLicensed;
            }
        }

        public static bool CheckFaceRecognitionLicense()
        {
            // The flag is set before the lookup runs. If GetLimitation throws, later reads of the
            // property still skip the check and return the old isLicensed value, which starts as
            // false.
            hasBeenChecked = true;

            isLicensed = LicenseHelper.GetLimitation(LicenseLimitationId.LimitFaceRecognition, GetLimitation_Flag.GetLicLimit_LockedFunction);
            return isLicensed;
        }
    }
}
