/*
 * Builds Community descriptions for the provider ids that the web plugin reports for a usage type.
 * Each public getter passes its usage type to LoadCommunitiesFromWebDSPlugin, which fetches the
 * ids and builds one community per id. Building a community first selects that provider on the
 * shared plugin instance and on the info provider, then reads their values. These calls therefore
 * depend on that order and on nothing else switching providers in between.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using MITETOR.Utils.Client.Interface;
using MITETOR.Utils.Client.Extensions;
using MITETOR.WebCommunity.Core.Extensions;
using MITETOR.WebCommunity.Core.Interfaces;
using WebAccountType = MITETOR.WebCommunity.Core.Model.Data.AuthType;

namespace MITETOR.WebCommunity.Core.Model.Web
{
    /// <summary>
    /// Provides functionality to retrieve all WebCommunity which are supported in this Implementation. A WebCommunity is 
    /// an object which is supported by "this plugin" implementation. The class Community just provides information about the community such as
    /// HomePageUri, name, credentialtype, logo etc.
    /// </summary>
    public class CommunityProvider : ICommunityProvider
    {
        /// <summary>
        /// The plugin instance is shared, and CommunityForProvider switches its current provider
        /// for each id it builds.
        /// </summary>
        private IWebInstancePool WebInstancePool { get; set; }

        private INMCoFoundationConverter NMCoFoundationConverter { get; set; }

        private ICoreFactory CoreFactory { get; set; }

        private IWebCommunityInfoProvider WebCommunityInfoProvider { get; set; }

        private ICommunityLogoProvider CommunityLogoProvider { get; set; }

        public CommunityProvider(IWebInstancePool webInstancePool, ICommunityLogoProvider communityLogoProvider,
            ICoreFactory coreFactory, INMCoFoundationConverter nmcfConverter, IWebCommunityInfoProvider webCommunityInfoProvider)
        {
            NMCoFoundationConverter = nmcfConverter;
            WebInstancePool = webInstancePool;
            CommunityLogoProvider = communityLogoProvider;
            CoreFactory = coreFactory;
            WebCommunityInfoProvider = webCommunityInfoProvider;
        }

        #region ICommunityProvider Member

        public IList<ICommunity> GetAllCommunities()
        {
            // Under the default usage type, each community is marked as supporting both upload and
            // download.
            return LoadCommunitiesFromWebDSPlugin(MITETORWebDSPluginLib.MITETORUsageType.NW_US_DEFAULT);
        }

        /// <summary>
        /// Returns only the communities available for upload.
        /// </summary>
        /// <returns>Upload communities.</returns>
        public IList<ICommunity> GetCommunitiesForUpload()
        {
            return LoadCommunitiesFromWebDSPlugin(MITETORWebDSPluginLib.MITETORUsageType.NW_US_UPLOAD);
        }

        /// <summary>
        /// Returns only the communities available for download.
        /// </summary>
        /// <returns>Download communities.</returns>
        public IList<ICommunity> GetCommunitiesForDownload()
        {
            return LoadCommunitiesFromWebDSPlugin(MITETORWebDSPluginLib.MITETORUsageType.NW_US_DOWNLOAD);
        }

        /// <summary>
        /// Loads all communities available for the given usage type.
        /// </summary>
        /// <returns>list of communities</returns>
        private IList<ICommunity> LoadCommunitiesFromWebDSPlugin(MITETORWebDSPluginLib.MITETORUsageType usageType)
        {
            IList<ICommunity> communities = new List<ICommunity>();
            IList<string> idList = new List<string>();

            // Any failure while listing ids is swallowed and yields an empty list; failures while
            // building a single community are not caught here.
            try
            {
                idList = GetProviderList(usageType);
            }
            catch (Exception)
            {
            }

            if (idList.Count == 0)
                return communities;

            // Ids are built one at a time in list order, and null entries are dropped afterwards.
            communities = idList.Select(item => CommunityForProvider(item, usageType)).ToList();

            return communities.Where(item => item != null).ToList();
        }

        /// <summary>
        /// Gets a list of provider from the web community instance.
        /// </summary>
        /// <returns>List with communites</returns>
        protected virtual IList<string> GetProviderList(MITETORWebDSPluginLib.MITETORUsageType usageType)
        {
            // Being virtual, this can be overridden to supply ids without the plugin; the plugin's
            // enumerator is converted into a plain string list.
            return NMCoFoundationConverter.StringEnumeratorToStringList(WebInstancePool.MITETORWeb.EnumProviderIds(usageType));
        }

        private ICommunity CommunityForProvider(string provider, MITETORWebDSPluginLib.MITETORUsageType usageType)
        {
            // Must run first, since the AuthType read next reflects whichever provider is
            // currently selected.
            WebInstancePool.MITETORWeb.SetProviderSafely(provider);

            // Every occurrence of "AuthType" is removed from the plugin's value name, and the rest
            // is parsed case-sensitively as WebAccountType; a name with no matching member makes
            // Enum.Parse throw.
            var mitetorAccountType = (WebAccountType)Enum.Parse(typeof(WebAccountType),
                                                          WebInstancePool.MITETORWeb.AuthType.ToString().
                                                              Replace("AuthType", ""));
            var webAccountManager = CoreFactory.CreateWebAuthentication(provider, mitetorAccountType);

            var community = new Community(provider)
            {
                FriendlyName = StringResources.Strings.LoadString(string.Format("IDS_{0}_FRIENDLYNAME", provider.ToUpperInvariant())),
                HomePage = new Uri(string.Format("http://{0}.com", provider.ToLower())),
                Logo = CommunityLogoProvider.GetLogoForCommunity(provider),
                CredentialType = StringResources.Strings.LoadString(string.Format("IDS_{0}_CREDENTIALTYPE", provider.ToUpperInvariant())),
                IsUploadSupported = usageType == MITETORWebDSPluginLib.MITETORUsageType.NW_US_UPLOAD 
                    || usageType == MITETORWebDSPluginLib.MITETORUsageType.NW_US_DEFAULT,
                IsDownloadSupported = usageType == MITETORWebDSPluginLib.MITETORUsageType.NW_US_DOWNLOAD 
                    || usageType == MITETORWebDSPluginLib.MITETORUsageType.NW_US_DEFAULT,

                AuthenticationManager = webAccountManager,

                Benefits = StringResources.Strings.LoadString(string.Format("IDS_{0}_BENEFITS", provider.ToUpperInvariant()))
            };

            FillWithMITETORWebInfoData(community);
            return community;
        }

        private void FillWithMITETORWebInfoData(Community community)
        {
            // Selects the community on the info provider; the values read below belong to
            // whichever community was set last.
            WebCommunityInfoProvider.SetCommunity(community.Id);

            // Categories are always left empty here.
            community.Categories = new Dictionary<string, string>();

            community.AcceptedMediaTypes = WebCommunityInfoProvider.AcceptedMediaTypes;
            community.MaxAllowedSize = WebCommunityInfoProvider.MaxAllowedSize;
            community.MaxAllowedDuration = WebCommunityInfoProvider.MaxAllowedDuration;
            community.CreateAccount = WebCommunityInfoProvider.CreateAccountURL;
            community.TermsOfService = WebCommunityInfoProvider.TermsOfUseURL;
        }

        #endregion ICommunityProvider Member
    }
}
