namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// This object describes the properties of the filesystem which has been used to build the disc content.
	/// </summary>
	public struct FSInfo
	{
		/// <summary>
		/// The used file system type(FS_TYPE_ISO or FS_TYPE_UDF)
		/// </summary>
		public FSType FSType;

		/// <summary>
		/// The used ISO level version.
		/// </summary>
		public ISO9660Mode ISO9660Mode;

		/// <summary>
		/// The partition type used / recognized.
		/// </summary>
		public UDFPartitionType UDFPartitionType;

		/// <summary>
		/// The used UDF revision number.
		/// </summary>
		public UDFRevisionNumber UDFRevisionNumber;
	}
}
