namespace MITETOR.WebCommunity.Core.Model.Web
{
    using System.Collections.Generic;
    using Interfaces;
    using MITETOR.Utils.Client.Interface;
    using MITETORWebDSPluginLib;

    /// <summary>
    /// A fake Community Provider for testing purposes.
    /// Use it to provide a fixed list of providers to the WebProxy.
    /// </summary>
    public class FakeCommunityProvider : CommunityProvider
    {
        /// <summary>
        /// The same list instance is returned for every usage type, so a caller that modifies it
        /// changes what later calls see.
        /// </summary>
        private List<string> fakeProviders = new List<string>();

        public FakeCommunityProvider(IWebInstancePool webInstancePool, ICommunityLogoProvider communityLogoProvider, ICoreFactory coreFactory, INMCoFoundationConverter nmcfConverter, IWebCommunityInfoProvider webCommunityInfoProvider)
            : base(webInstancePool, communityLogoProvider, coreFactory, nmcfConverter, webCommunityInfoProvider)
        {
            fakeProviders.Add("kwick");
        }

        /// <summary>
        /// Ignores the usage type and always reports only the single community added in the
        /// constructor.
        /// </summary>
        protected override IList<string> GetProviderList(MITETORUsageType usageType)
        {
            return fakeProviders;
        }
    }
}
