/*
 * Serves a bitmap image looked up by its resource name.
 */
using System.Windows.Media.Imaging;

namespace MITETOR.Utils.Client.Interface
{
    public interface IImageResourceProvider
    {
        BitmapFrame GetImageWithName(string imageResourceName);
    }
}
