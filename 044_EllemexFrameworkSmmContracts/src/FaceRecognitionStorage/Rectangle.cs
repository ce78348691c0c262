/*
 * A mutable box of doubles given by its top-left corner and size; nothing is validated, so zero or
 * negative sizes are kept.
 */
namespace Ellemex.Framework.SmmContracts.FaceRecognitionStorage
{
    public class Rectangle
    {
        public double Top { get; set; }
        public double Left { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }
}
