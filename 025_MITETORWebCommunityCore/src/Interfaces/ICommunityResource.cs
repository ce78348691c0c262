namespace MITETOR.WebCommunity.Core.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Interface for a CommunityResource object
    /// </summary>
    public interface ICommunityResource
    {
        /// <summary>
        /// Gets the unique id associated with the Community
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Gets the community resource name
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the logo associated with the Community
        /// </summary>
        BitmapFrame Logo { get; }

        /// <summary>
        /// Gets the URL of the web-site to visit for the Community
        /// </summary>
        Uri HomePage { get; }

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
        /// The list of categories for the media.
        /// </summary>
        IList<string> Categories { get; }

        /// <summary>
        /// The the type of credential for logon.
        /// </summary>
        string CredentialType { get; }
    }
}
