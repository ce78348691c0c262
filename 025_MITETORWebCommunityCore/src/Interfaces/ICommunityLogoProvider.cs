namespace MITETOR.WebCommunity.Core.Interfaces
{
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Interface for a CommunityLogoProvider
    /// </summary>
    public interface ICommunityLogoProvider
    {
        /// <summary>
        /// Gets the logo for the community with the specified id
        /// </summary>
        /// <param name="communityId">Community id</param>
        /// <returns>BitmapSource with the Logo</returns>
        BitmapFrame GetLogoForCommunity(string communityId);
    }
}
