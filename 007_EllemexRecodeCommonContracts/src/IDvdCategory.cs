using System;


namespace Ellemex.Recode.CommonContracts
{
	/// <summary>
	/// Dvd category type
	/// </summary>
    public enum DvdCategoryType
    {
        /// <summary>
        /// Unknown category type
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Menu category type
        /// </summary>
        Menus = 1,

        /// <summary>
        /// Main movie category type
        /// </summary>
        MainMovies = 2,

        /// <summary>
        /// Extras category type
        /// </summary>
        Extras = 3,

        /// <summary>
        /// Unreferenced category type
        /// </summary>
        Unreferenced = 4
    }

    /// <summary>
    /// DVD category.
    /// </summary>
    public interface IDvdCategory : IDvdItem
    {
        /// <summary>
        /// The category kind. Unreferenced is distinct from Unknown, so the two must not be merged.
        /// </summary>
        DvdCategoryType Type { get; }
    }
}
