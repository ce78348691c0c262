namespace Ellemex.Recode.CommonContracts
{
    ///<summary>
    /// DVD source. DVD is not so primitive entity, it has categories as Menu, Main movies and so on.
    /// It can be trimmed and has crop settings at root level as well as categories.
    /// DVD can have DVD menu language settings. Hmm... Can be it should be considered more like another category?
	/// DVD source should has a scaling factor (resize for output)
    /// </summary>
	public interface IDvdMediaSource : IMediaSource, IDvdItem
	{
		/// <summary>
		/// These three category properties map to the Menus, MainMovies and Extras values of
		/// DvdCategoryType.
		/// </summary>
		IDvdCategory Menus { get; }

		IDvdCategory MainMovies { get; }

		/// <summary>
		/// No property is exposed for Unreferenced content.
		/// </summary>
		IDvdCategory Extras { get; }
	}
}
