namespace Ellemex.Recode.CommonContracts
{
	/// <summary>
	/// Dvd menu language unit interface
	/// </summary>
	public interface IDvdMenuLanguageUnit : IDvdItem
    {
		/// <summary>
		/// Language
		/// </summary>
        string Language { get; }
    }
}
