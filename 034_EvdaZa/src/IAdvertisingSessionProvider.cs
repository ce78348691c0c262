using System.Collections.Generic;
using Ellemex.License;
using System.Collections;

namespace EvdaZa
{
	public interface IAdvertisingSessionProvider
	{
		IAdvertisingSession AdvertisingSession { get; }
		EllemexAdverSessionMode AdvertisingSessionMode { get; }
		/// <summary>
		/// Callers coordinating access to the advertising session should lock on this same object.
		/// </summary>
		object SessionLock { get; }
		void StartAdvertisingSession();
		void EndAdvertisingSession();
		/// <summary>
		/// Yields the limitations that apply to the given product.
		/// </summary>
		IEnumerable<LicenseLimitationId> GetLimitations(EllemexProductId productId);

		/// <summary>
		/// This method is called in capabitity of usage limitation.
		/// Only the product usage was started, so do a custom advertising.
		/// </summary>
		/// <param name="productId">Id of the current product</param>
		/// <param name="isExpired">True, if the current product is an expired demo or a freeware (can be own introduced inside the application)</param>
		void OnCustomAdvertising(EllemexProductId productId, bool isExpired);
		
        void OnLimitationActivated(LicenseLimitationId limitationId);
	}

}
