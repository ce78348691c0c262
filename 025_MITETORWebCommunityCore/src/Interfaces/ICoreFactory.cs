/*
 * Factory for the community, authentication, update, upload and info services, plus one shared
 * pool of web plugin instances.
 */
namespace MITETOR.WebCommunity.Core.Interfaces
{
    using MITETOR.WebCommunity.Core.Model.Data;

    public interface ICoreFactory
    {
        ICommunityProvider CreateCommunityProvider();

        /// <summary>
        /// Takes both the community id and the AuthType of sign-in to create.
        /// </summary>
        IWebAuthentication CreateWebAuthentication(string communityId, AuthType authType);

        IWebUpdateManager CreateWebUpdateManager();

        IWebUploadManager CreateWebUploadManager();

        IWebCommunityInfoProvider CreateWebCommunityInfoProvider();

        IWebInstancePool WebInstancePool { get; }
    }
}
