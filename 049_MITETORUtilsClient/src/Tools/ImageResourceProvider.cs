/*
 * Serves bitmap images by name from a resource source identified by URI.
 */
using MITETOR.Utils.Client.Interface;
using System;
using System.Windows.Media.Imaging;

namespace MITETOR.Utils.Client.Tools
{
    public class ImageResourceProvider : ResourceProviderBase, IImageResourceProvider
    {
        public ImageResourceProvider(string resourceUri)
            : base(resourceUri)
        { }

        public BitmapFrame GetImageWithName(string imageResourceName)
        {
            // Lowercasing makes 'Logo.png' and 'logo.png' the same key; a stored value that is not
            // a BitmapFrame comes back as null, and a null name throws here.
            return ValueForResourceKey(imageResourceName.ToLowerInvariant()) as BitmapFrame;
        }
    }
}
