/*
 * Reports what one community accepts by querying the plugin: article categories, languages, media
 * types, duration and size limits, and registration and terms links. SetCommunity must run first,
 * because every plugin-backed member sets Community as provider on the calling thread's pooled
 * instance before reading. Only the plugin reads sit inside try blocks, and any exception there
 * falls back to an empty collection, zero or a URL built from the id. SetProviderSafely and the
 * parsing and conversion after each try are not guarded, so their exceptions reach the caller.
 */
namespace MITETOR.WebCommunity.Core.Model.Web
{
    using System;
    using System.Collections.Generic;

    using MITETOR.WebCommunity.Core.Extensions;
    using MITETOR.WebCommunity.Core.Interfaces;
    using MITETOR.StringResources;

    using MITETORWebDSPluginLib;
    using MITETOR.Utils.Client.Interface;

    public class WebCommunityInfoProvider : IWebCommunityInfoProvider
    {
        private INMCoFoundationConverter NMCoFoundationConverter { get; set; }
        private IWebInstancePool WebInstancePool { get; set; }
        /// <summary>
        /// Community id set by SetCommunity, and null until then.
        /// </summary>
        private string Community { get; set; }

        public WebCommunityInfoProvider(
            IWebInstancePool webInstancePool,
            INMCoFoundationConverter nmcfConverter)
        {
            this.NMCoFoundationConverter = nmcfConverter;
            this.WebInstancePool = webInstancePool;
        }

        /// <summary>
        /// Changes the community for all later reads. The provider itself is set again on each
        /// read, not here.
        /// </summary>
        public void SetCommunity(string communityId)
        {
            Community = communityId;
        }

        public IDictionary<string, string> SupportedCategories
        {
            get
            {
                WebInstancePool.MITETORWeb.SetProviderSafely(Community);

                NMCoFoundationLib.INMCFConstStringStringDictionary articleCategories = null;
                try
                {
                    // A failed read leaves articleCategories null, which leads to the empty
                    // dictionary below.
                    articleCategories = WebInstancePool.MITETORWebInfo.AvailableCategories;
                }
                catch (Exception)
                {
                }

                if (articleCategories != null)
                {
                    var results = NMCoFoundationConverter.StringStringDictionaryToCSDictionary(articleCategories);
                    return results;
                }

                return new Dictionary<string, string>();
            }
        }

        public IDictionary<string, string> SupportedLanguages
        {
            get
            {
                var languages = new Dictionary<string, string>();

                // Only the exact, case-sensitive id "kwick" gets the two-language list; any other
                // id, including null, gets all six. Keys are three-letter language codes mapped to
                // localized display names.
                if (this.Community == "kwick")
                {
                    languages["DEU"] = Strings.IDS_GERMAN;
                    languages["ENG"] = Strings.IDS_ENGLISH;
                }
                else
                {
                    languages["ENG"] = Strings.IDS_ENGLISH;
                    languages["ESP"] = Strings.IDS_SPANISH;
                    languages["JPN"] = Strings.IDS_JAPANESE;
                    languages["DEU"] = Strings.IDS_GERMAN;
                    languages["FRA"] = Strings.IDS_FRENCH;
                    languages["ITA"] = Strings.IDS_ITALIAN;
                }

                return languages;
            }
        }

        public IList<string> AcceptedMediaTypes
        {
            get
            {
                WebInstancePool.MITETORWeb.SetProviderSafely(Community);

                NMCoFoundationLib.INMCFStringEnumerator mediaTypes = null;
                try
                {
                    // The enumerator is taken here and drained into a list by the converter.
                    mediaTypes = WebInstancePool.MITETORWebInfo.SupportedMediaTypes.GetEnumerator();
                }
                catch (Exception)
                {
                }

                if (mediaTypes != null)
                {
                    var results = NMCoFoundationConverter.StringEnumeratorToStringList(mediaTypes);
                    return results;
                }

                return new List<string>();
            }
        }
        
        public long MaxAllowedDuration
        {
            get 
            {
                WebInstancePool.MITETORWeb.SetProviderSafely(Community);

                string maxDurationAsString = null;
                try
                {
                    // The cast to string is inside the try, so a value that is not a string also
                    // ends as null and gives 0.
                    maxDurationAsString = (string) WebInstancePool.MITETORWebInfo.GetRestriction("MITETOR.WebDSPlugin.MaxMediaDuration");
                }
                catch (Exception)
                {
                }

                if (!string.IsNullOrEmpty(maxDurationAsString))
                {
                    // Example: "3600" returns 3600. Parsing happens outside the try, so a
                    // non-numeric string makes Convert.ToInt64 throw a FormatException to the
                    // caller.
                    return Convert.ToInt64(maxDurationAsString);
                }

                // Zero stands for a missing, empty or unreadable restriction.
                return 0;
            }
        }

        public long MaxAllowedSize
        {
            get
            {
                WebInstancePool.MITETORWeb.SetProviderSafely(Community);

                string maxSizeAsString = null;
                try
                {
                    maxSizeAsString = (string) WebInstancePool.MITETORWebInfo.GetRestriction("MITETOR.WebDSPlugin.MaxMediaSize");
                }
                catch (Exception)
                {
                }

                if (!string.IsNullOrEmpty(maxSizeAsString))
                {
                    // Parsed the same way as MaxAllowedDuration: a non-numeric value throws to the
                    // caller, and a missing one gives 0.
                    return Convert.ToInt64(maxSizeAsString);
                }

                return 0;
            }
        }

        /* Uri to the community's account creation page */
        public Uri CreateAccountURL
        {
            get 
            {
                WebInstancePool.MITETORWeb.SetProviderSafely(Community);

                string urlAsString = null;
                try
                {
                    urlAsString = WebInstancePool.MITETORWebInfo.GetLink(MITETORInfoLinkType.NOSINFO_LINK_TYPE_REGISTRATION);
                }
                catch (Exception)
                {
                }

                if (!string.IsNullOrEmpty(urlAsString))
                {
                    // A non-empty link that is not a valid absolute URI makes the Uri constructor
                    // throw to the caller.
                    return new Uri(urlAsString);
                }

                return new Uri(string.Format("http://{0}.com", Community.ToLower()));
            }
        }

        /* Uri to the community's terms of use page */
        public Uri TermsOfUseURL
        {
            get 
            {
                WebInstancePool.MITETORWeb.SetProviderSafely(Community);

                string urlAsString = null;
                try
                {
                    urlAsString = WebInstancePool.MITETORWebInfo.GetLink(MITETORInfoLinkType.NOSINFO_LINK_TYPE_TERMSOFUSE);
                }
                catch (Exception)
                {
                }

                if (!string.IsNullOrEmpty(urlAsString))
                {
                    return new Uri(urlAsString);
                }

                // Same fallback rule as CreateAccountURL.
                return new Uri(string.Format("http://{0}.com", Community.ToLower()));
            }
        }
    }
}
