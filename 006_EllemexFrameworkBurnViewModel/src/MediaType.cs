namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// Values are grouped by family in hundreds: 100s CD, 200s DVD, 300s Blu-ray, 400s wildcards.
	/// </summary>
	public enum MediaType
	{
		MT_UNKNOWN = 0,			// unrecognized
		MT_NO_DISC = 1,			// no medium in drive
		MT_NO_INFORMATION = 2,	// no information available

		MT_CD_ROM = 100,		// read-only CD medium (10)
		MT_CD_RW = 101,			// recordable CD medium (11)
		MT_CD_R = 102,			// recordable CD medium (12)

		MT_DVD_ROM = 200,		// read-only DVD medium (20)
		MT_DVD_P_R = 201,		// appendable single layer DVD-R medium (21)
		MT_DVD_P_RW = 202,		// rewritable DVD-RW medium (22)
		MT_DVD_P_R9 = 203,		// appendable double layer DVD (23)
		MT_DVD_M_R = 204,		// appendable single layer DVD+R medium (24)
		MT_DVD_M_RW = 205,		// rewritable single layer DVD+RW medium (25)
		MT_DVD_M_R9 = 206,		// appendable double layer DVD+R medium (26)
		MT_DVD_RAM = 207,		// rewritable DVD-RAM medium (27)

		MT_BD_ROM = 300,		// read-only Blu-ray medium (30)
		MT_BD_R = 301,			// recordable Blu-ray medium (31)
		MT_BD_RE = 302,			// rewritable Blu-ray medium (32)

		/// <summary>
		/// Wildcards for matching a whole family.
		/// </summary>
		MT_CD_ANY = 400,		// any CD medium
		MT_DVD_ANY = 401,		// any DVD medium
		MT_BD_ANY = 402,		// any Blu-ray medium
		MT_ANY = 403,			// any medium

		// Kinds of content rather than media, used by the burn model for images and masters.
		Image = 500,
		ISO = 501,
		Master = 502,
		MEDIA_BLANK = 503,
		Invalid = -1,

		// Double-density CD and dual-layer BD-ROM, which the UI (Burn.UI) names.
		DDCD = 600,
		DDCD_R = 601,
		BD_ROM_DL = 602
	}
}
