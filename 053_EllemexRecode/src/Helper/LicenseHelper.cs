/*
 * Answers license questions: whether a variant is active, whether a limitation is still available,
 * and consuming or advertising a limitation. Limitation states are cached per id in a static
 * dictionary that keeps the first state stored for each id. Consume and advertise requests run
 * inside an advertising session monitor, where a timeout counts as not granted.
 */
using System;
using System.Collections.Generic;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.SmmBasics;
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using Ellemex.Framework.Toolkit;
using System.Windows;
using Ellemex.Recode.Utilities;
using Ellemex.Framework.Wpf;
using Ellemex.License;

namespace Ellemex.Recode.Helper
{
    public static class LicenseHelper
    {
        private static Dictionary<LicenseLimitationId, Recode.CommonContracts.RecodeLimitationState> _licenseLimitationStateCache = new Dictionary<LicenseLimitationId, Recode.CommonContracts.RecodeLimitationState>();

        /// <summary>
        /// Returns false when the policy exposes no license object; otherwise the license decides
        /// for this application id and variant.
        /// </summary>
        internal static bool CheckLicenseVariant(EllemexApplicationVariant variant)
        {
            IApplicationPolicy policy = App.Current.ApplicationPolicy;
            IApplicationLicense license = policy.GetUnderlyingObject("ApplicationLicense") as IApplicationLicense;

            if (license == null)
            {
                return false;
            }

            return license.GetApplicationState(App.EllemexAppId, variant);
        }

        /// <summary>
        /// The license is fetched inside the monitored delegate, so both the lookup and
        /// GetLimitation run within the session. A positive returned value means granted. A
        /// TimeoutException is logged and reported as false; other exceptions are not caught here.
        /// </summary>
        private static bool HandleLicenseLimitation(LicenseLimitationId id, GetLimitation_Flag flag)
        {
            IApplicationPolicy policy = App.Current.ApplicationPolicy;

            try
            {
                using (var adServer = AdvertisingSessionWrapper.Create())
                {
                    return adServer.Monitor(() =>
                    {
                        var license = policy.GetUnderlyingObject("ApplicationLicense") as IApplicationLicense;

                        if (license == null)
                        {
                            return false;
                        }

                        return license.GetLimitation(id, flag) > 0;
                    });
                }
            }
            catch (TimeoutException ex)
            {
                Logger.Error("Timeout in AdvertisingSessionWrapper: {0}", ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Differs from AdvertiseButDontConsume only in the flag passed to GetLimitation.
        /// </summary>
        internal static bool ConsumeLicenseLimitation(LicenseLimitationId id)
        {
            return HandleLicenseLimitation(id, GetLimitation_Flag.Consume);
        }

        internal static bool AdvertiseButDontConsume(LicenseLimitationId id)
        {
            return HandleLicenseLimitation(id, GetLimitation_Flag.UseDefaultRequest);
        }

        /// <summary>
        /// True only for LimOK; both LimNo and LimNoHidden count as not allowed.
        /// </summary>
        internal static bool CheckLimitation(LicenseLimitationId limitationID, bool useCache = true)
        {
            return CheckLimitationState(limitationID, useCache) == Recode.CommonContracts.RecodeLimitationState.LimOK;
        }

        /// <summary>
        /// With useCache set and an entry present, the stored state is returned without asking the
        /// license. Otherwise Full is always LimOK, and any other id is LimOK when the value
        /// returned is above zero. An id at or below zero is LimNoHidden if the license reports it
        /// as not visible, and LimNo otherwise.
        /// </summary>
        internal static Recode.CommonContracts.RecodeLimitationState CheckLimitationState(LicenseLimitationId limitationID, bool useCache = true)
        {
            Recode.CommonContracts.RecodeLimitationState retVal = Recode.CommonContracts.RecodeLimitationState.LimOK; // by default

            if (useCache && _licenseLimitationStateCache.ContainsKey(limitationID))
            {
                retVal = _licenseLimitationStateCache[limitationID];
            }
            else
            {
                IApplicationLicense license = App.Current.License;

                if (license == null)
                {
                    // This early return also skips the cache, so the next call checks again.
                    Logger.Error("No License object found!");
                    return Recode.CommonContracts.RecodeLimitationState.LimNoHidden; // it is better to switch off the license limitation if we cannot check it.
                }

                int leftValue = license.GetLimitation(limitationID, GetLimitation_Flag.JustForView | GetLimitation_Flag.VerifyInvisibility | GetLimitation_Flag.Enabled | GetLimitation_Flag.GetRelative);
                bool isLimitationValid = limitationID == LicenseLimitationId.Full || leftValue > 0;

                if (isLimitationValid)
                {
                    retVal = Recode.CommonContracts.RecodeLimitationState.LimOK;
                }
                else
                {
                    retVal = license.IsLimitationVisible(limitationID) == false ? Recode.CommonContracts.RecodeLimitationState.LimNoHidden : Recode.CommonContracts.RecodeLimitationState.LimNo;
                }
            }

            // An existing entry is never replaced, so a call with useCache false returns a fresh
            // state while the cache keeps the first one.
            if (!_licenseLimitationStateCache.ContainsKey(limitationID))
            {
                _licenseLimitationStateCache.Add(limitationID, retVal);
            }

            return retVal;
        }

        /// <summary>
        /// True only when the state's integer value equals -1000; with no license object it returns
        /// false.
        /// </summary>
        internal static bool IsLimitationDisabled(LicenseLimitationId limitationID)
        {
            IApplicationLicense license = App.Current.License;

            if (license == null)
            {
                Logger.Error("No License object found!");
                return false;
            }

            EnumLicenseLimitationState state = license.GetLimitationState(limitationID);
            bool retVal = (int)state == -1000;
            return retVal;
        }
    }
}
