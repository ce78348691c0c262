namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// The margins cropped from the four sides of a picture, in source pixels or as parts of the
    /// picture's size.
    /// </summary>
    public class CropRectD
    {
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }
}
