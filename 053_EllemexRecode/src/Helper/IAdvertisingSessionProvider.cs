/*
 * Contract for an object that owns an advertising session: it exposes the session, its mode and a
 * lock object, starts and ends the session, lists license limitations per product, and takes
 * callbacks for custom advertising and for each activated limitation.
 */
using System.Collections.Generic;
using Ellemex.License;

namespace Ellemex.Recode.Helper
{
    public interface IAdvertisingSessionProvider
    {
        IAdvertisingSession AdvertisingSession
        {
            get;
        }

        EllemexAdverSessionMode AdvertisingSessionMode
        {
            get;
        }

        object SessionLock
        {
            get;
        }

        void StartAdvertisingSession();

        void EndAdvertisingSession();

        IEnumerable<LicenseLimitationId> GetLimitations(EllemexProductId productId);

        void OnCustomAdvertising(EllemexProductId productId, bool isExpired);

        void OnLimitationActivated(LicenseLimitationId limitationId);
    }
}
