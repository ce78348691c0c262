namespace MITETOR.WebCommunity.Core.Interfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// Interface for a Community Provider
    /// </summary>
    public interface ICommunityProvider
    {
        /// <summary>
        /// Gets a list of all the community objects within the registry
        /// </summary>
        IList<ICommunity> GetAllCommunities();

        /// <summary>
        /// Gets a list of all the community objects within the registry that support uploads
        /// </summary>
        /// <returns>List of communities with upload support</returns>
        IList<ICommunity> GetCommunitiesForUpload();

        /// <summary>
        /// Gets a list of all the community objects within the registry that support downloads
        /// </summary>
        /// <returns>List of communities with download support</returns>
        IList<ICommunity> GetCommunitiesForDownload();
    }
}
