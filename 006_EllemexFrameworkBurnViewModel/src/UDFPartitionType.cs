namespace Ellemex.Framework.Burn.ViewModel
{
	/// <remarks>
	/// Sparable tables on DVD-RAM media conforming with UDF 2.00 / incremental IMAPs
	/// are used for UDF 1.50, like recommended by Optical Storage
	/// Technology Association (OSTA) and authors of UDF standard.
	/// </remarks>
	public enum UDFPartitionType
	{
		/// <summary>
		/// Create media layout without UDF tags in sectors 32, 48, UDF version 2.00.
		/// </summary>
		partitionAutoSelect = 0,

		/// <summary>
		/// Physical Partition with Space Bitmaps on disk, version 1.50, NSR 02, UDF 1.0
		/// </summary>
		partitionPhysical,

		/// <summary>
		/// Virtual Partition with Space Bitmaps on disk, version 2.00, NSR 02, UDF 1.50
		/// </summary>
		partitionVirtual,

		/// <summary>
		/// Sparable Partition without Maintenance table ("sparable recording"), version 1.50, NSR 02, UDF 1.50
		/// Free space information on packet writable media is journalled.
		/// Is mandatory on DVD-RAM media and is preferred over virtual partitions on all media.
		/// </summary>
		partitionSparable,
		/// <summary>
		/// Marks an unset or unusable partition type; not a valid selection.
		/// </summary>
		invalid
	}
}
