namespace MITETOR.WebCommunity.Core.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Interface for a Community object
    /// </summary>
    public interface ICommunity
    {
        /// <summary>
        /// Returns the Community Id
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Community friendly name
        /// </summary>
        string FriendlyName { get; }

        /// <summary>
        /// A Logo for the Community
        /// </summary>
        BitmapFrame Logo { get; }

        /// <summary>
        /// A unresolved URI to the home page included terms of use or empty URI if none
        /// </summary>
        Uri TermsOfService { get; }

        /// <summary>
        /// A unresolved URI to the create account webpage
        /// </summary>
        Uri CreateAccount { get; }

        /// <summary>
        /// A unresolved URI to the home page
        /// </summary>
        Uri HomePage { get; }

        /// <summary>
        /// Whether this community currently supports upload
        /// </summary>
        bool IsUploadSupported { get; }

        /// <summary>
        /// Whether this community currently supports download
        /// </summary>
        bool IsDownloadSupported { get; }

        /// <summary>
        /// The list of media mime types that this community supports.
        /// </summary>
        IList<string> AcceptedMediaTypes { get; }

        /// <summary>
        /// The maximum allowed duration for the media that this community supports.
        /// </summary>
        long MaxAllowedDuration { get; }

        /// <summary>
        /// The maximum allowed size for the media that this community supports.
        /// </summary>
        long MaxAllowedSize { get; }

        /// <summary>
        /// Sign-in handler for this community.
        /// </summary>
        IWebAuthentication AuthenticationManager { get; }
        /// <summary>
        /// Categories offered for uploads, as a dictionary of string keys and values.
        /// </summary>
        IDictionary<string, string> Categories { get; }

        string CredentialType { get; }
        string Benefits { get; }
    }
}
