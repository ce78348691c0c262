/*
 * Wires the community services together. Each Create method builds a new service over the one
 * WebInstancePool that the factory holds for its lifetime. CreateCommunityProvider also passes in
 * the factory itself and a freshly built info provider. CreateWebAuthentication picks its class by
 * AuthType.
 */
namespace MITETOR.WebCommunity.Core.Model
{
    using MITETOR.Utils.Client.Tools;
    using MITETOR.WebCommunity.Core.Interfaces;
    using MITETOR.WebCommunity.Core.Model.Data;
    using MITETOR.WebCommunity.Core.Model.Web;

    /// <summary>
    /// Builds the web services over one shared instance pool, so every service uses the same
    /// plug-in object per thread.
    /// </summary>
    public class CoreFactory : ICoreFactory
    {
        /// <summary>
        /// Pack URI of the resource dictionary in this assembly that the logo provider loads.
        /// </summary>
        private const string LogoResourcesFile = "/MITETORWebCommunity.Core;component/Resources/Export.xaml";

        /// <summary>
        /// Created together with the factory, so services from different factories never share a
        /// pool.
        /// </summary>
        private readonly IWebInstancePool _webInstancePool = new WebInstancePool();

        public ICommunityProvider CreateCommunityProvider()
        {
            // Passes this so the provider can build further services over the same pool.
            return new CommunityProvider(WebInstancePool, new CommunityLogoProvider(LogoResourcesFile), this,
                new NMCoFoundationConverter(), CreateWebCommunityInfoProvider());
        }

        public IWebAuthentication CreateWebAuthentication(string communityId, AuthType authType)
        {
            // Login communities sign in with user and password, all others through the browser.
            if (authType == AuthType.Login)
                return new WebLogin(communityId, WebInstancePool);

            // Every AuthType other than Login, including unlisted values, gets WebAuthorization
            // with the type passed on.
            return new WebAuthorization(communityId, WebInstancePool, authType);
        }

        public IWebUpdateManager CreateWebUpdateManager()
        {
            return new WebUpdateManager(WebInstancePool);
        }

        public IWebUploadManager CreateWebUploadManager()
        {
            return new WebUploadManager(WebInstancePool);
        }

        public IWebCommunityInfoProvider CreateWebCommunityInfoProvider()
        {
            return new WebCommunityInfoProvider(WebInstancePool, new NMCoFoundationConverter());
        }

        public IWebInstancePool WebInstancePool
        {
            get { return _webInstancePool; }
        }
    }
}
