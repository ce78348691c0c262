using System;
using System.Collections.Generic;
using MITETOR.StringResources;
using System.Windows.Media.Imaging;
using MITETOR.WebCommunity.Core.Interfaces;

namespace MITETOR.WebCommunity.Core.Model.Web
{
    /// <summary>
    /// Describes one web community; Id is one of the constants below and is used to build resource
    /// keys and the home page.
    /// </summary>
    public class Community : ICommunity
    {
        public const string Kwick = "kwick";
        /// <summary>
        /// The value differs from the constant's name; only the value is matched against provider
        /// ids.
        /// </summary>
        public const string MyEllemex = "mynero";
        public const string MySpace = "myspace";
        public const string Youtube = "youtube";
        public const string Flickr = "flickr";
        public const string Facebook = "facebook";

        public Community(string id)
        {
            Id = id;
        }

        #region ICommunity Member

        public string Id { get; private set; }

        public string FriendlyName { get; set; }

        public BitmapFrame Logo { get; set; }

        public Uri CreateAccount { get; set; }

        public Uri TermsOfService { get; set; }

        public Uri HomePage { get; set; }

        public bool IsUploadSupported { get; set; }

        public bool IsDownloadSupported { get; set; }


        /// <summary>
        /// A list of friendly names for all media types the community supports.
        /// </summary>
        public IList<string> AcceptedMediaTypes { get; set; }

        /// <summary>
        /// Filled from the community info provider; the units follow that source.
        /// </summary>
        public long MaxAllowedDuration { get; set; }

        public long MaxAllowedSize { get; set; }

        public IWebAuthentication AuthenticationManager { get; set; }

        /// <summary>
        /// A dictionary with all available categories of the community. The key of the entry is the category id, 
        /// the value is the localized category name.
        /// </summary>
        public IDictionary<string, string> Categories { get; set; }

        public string CredentialType { get; set; }

        public string Benefits { get; set; }

        #endregion ICommunity Member
    }
}
