namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// Determines the behaviour when two items with the same
	/// name are added to the same directory or root.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Note: When adding content from optical media, please make sure the media is completely readable.
	/// Otherwise, the behaviour matches that of specifying FillAbortOnError.
	/// /
	/// Use case: Burning to image, with this set, you are able to control the behavior of VideoCD.
	/// (Aborting by default to prevent a silent modification of content).
	/// </para>
	/// </remarks>
	public enum DirectoryFillMode
	{
		/// <summary>
		/// Default Mode - Will abort the tree expansion on colliding items, throwing an errorcode.
		/// In VCD mode, this will be FillAutoRename which will accept numerationwith "Track_(<number>).mpg" etc.
		/// Only ND_FILLMODE_FILLAUTORENAME is supported for VCD.
		/// </summary>
		FillAbortOnError,
		/// <summary>
		/// Auto-rename colliding items. Files will be renamed like "Track_(0).mpg".mpeg etc.
		/// Note: In case of multiple names derived, consistency cannot be guaranteed. No DVD alias names get added.
		/// </summary>
		FillAutoRename,
		/// <summary>
		/// Merge colliding items. Can be used to merge folders and trees. File contents will be overwritten.
		/// </summary>
		FillMerge
	}
}
