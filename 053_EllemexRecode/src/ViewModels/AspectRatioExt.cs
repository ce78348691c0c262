/*
 * Describes one aspect-ratio choice for display. It pairs an AspectSelection value with a
 * localized caption and description and with a normal icon and a preview icon.
 */
using System;
using Ellemex.Recode.CommonContracts.Encoding;
using System.Windows.Media.Imaging;
using Ellemex.Recode.Helper;

namespace Ellemex.Recode.ViewModels
{
    public class AspectRatioExt
    {
        public string ItemCaption
        {
            get;
            set;
        }

        public string ItemDescription
        {
            get;
            set;
        }

        public BitmapImage ItemIcon
        {
            get;
            set;
        }

        public BitmapImage ItemPreviewIcon
        {
            get;
            set;
        }

        public AspectSelection ID
        {
            get;
            set;
        }

        public AspectRatioExt(AspectSelection id, String captionID, String descriptionID, String iconPrefix)
        {
            // Both texts are looked up by resource ID through the string loader, not passed in as
            // text.
            ItemCaption = Resources.StringLoader.LoadString(captionID);
            ItemDescription = Resources.StringLoader.LoadString(descriptionID);
            // The icons come from the RecodeCore assembly's Resources/Icons folder. For example,
            // an iconPrefix of "Wide" gives Wide.png and Wide_Preview.png.
            ItemIcon = new BitmapImage(new Uri("pack://application:,,,/RecodeCore;component/Resources/Icons/" + iconPrefix + ".png"));
            ItemPreviewIcon = new BitmapImage(new Uri("pack://application:,,,/RecodeCore;component/Resources/Icons/" + iconPrefix + "_Preview.png"));
            this.ID = id;
        }
    }
}
