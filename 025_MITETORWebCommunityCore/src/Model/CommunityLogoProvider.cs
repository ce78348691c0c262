namespace MITETOR.WebCommunity.Core.Model
{
    using System.Windows.Media.Imaging;
    using MITETOR.Utils.Client.Tools;
    using MITETOR.WebCommunity.Core.Interfaces;

    /// <summary>
    /// Community logos from a resource dictionary, keyed by the lower-case community id; null when
    /// the dictionary holds no logo for the id.
    /// </summary>
    public class CommunityLogoProvider : ImageResourceProvider, ICommunityLogoProvider
    {
        public CommunityLogoProvider(string resourceUri)
            : base(resourceUri)
        {
        }

        public BitmapFrame GetLogoForCommunity(string communityId)
        {
            return GetImageWithName(communityId);
        }
    }
}
