namespace Ellemex.Framework.Burn.ViewModel
{
	public enum UDFRevisionNumber
	{
		/// <summary>
		/// Values are ordered by revision, starting at 0 for 1.02, so numeric comparison follows
		/// version order.
		/// </summary>
		rev102 = 0,
		/// <summary>
		/// UDF 1.50
		/// </summary>
		rev150,
		/// <summary>
		/// UDF 2.00
		/// </summary>
		rev200,
		/// <summary>
		/// UDF 2.01, explicit default
		/// </summary>
		rev201,
		/// <summary>
		/// UDF 2.50 
		/// </summary>
		rev250,
		/// <summary>
		/// UDF 2.60
		/// </summary>
		rev260,
		/// <summary>
		/// Sentinel after the valid revisions; check validity rather than passing it on.
		/// </summary>
		invalid				// please do not use as CLI argument but test !isValid()
	}
}
