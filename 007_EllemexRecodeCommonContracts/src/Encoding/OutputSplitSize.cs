/*
 * Names preset split sizes whose numeric values equal the number shown in their description; None
 * and Unknown are negative, so they never collide with a size.
 */
using System.ComponentModel;

namespace Ellemex.Recode.CommonContracts.Encoding
{
    public enum OutputSplitSize
    {
		[LocalizableDescription("idsNone")]
		None = -2,
		[LocalizableDescription("idsUnknown")]
		Unknown = -1,
		/// <summary>
		/// Custom is zero, below every preset size.
		/// </summary>
		Custom = 0,
		[Description("700 (CD-R 80)")]
        CDR_80 = 700,
		[Description("1024")]
		One_GB = 1024,
		[Description("2048")]
		Two_GB = 2048,
        [Description("4092")]
        FAT32 = 4092,
		[Description("4403 (DVD 5)")]
        DVD5 = 4403,
		[Description("8192")]
		Eight_GB = 8192,
		/// <summary>
		/// Declaration order is not numeric order here: DVD9 (8089) comes after Eight_GB (8192).
		/// </summary>
		[Description("8089 (DVD 9)")]
        DVD9 = 8089,
    }
}
