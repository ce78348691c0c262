/*
 * Rectangle of a face inside a photo, kept as text in the comma-separated form that ToString
 * writes and Parse reads back. Static helpers clamp a rectangle into a photo or test whether it
 * fits. IsOverlapWith intersects two detections to decide whether they cover the same face.
 */
using System;
using System.Globalization;

namespace Elnolin.Plugin.FaceScannerLib
{
    public class FaceLocation
    {
        /// <summary>
        /// IsOverlapWith returns true only when the intersection covers more than this share of
        /// this rectangle's area.
        /// </summary>
        private const double overlapsPercent = 0.55;

        /// <summary>
        /// Shared zero rectangle. Intersect returns this same instance when the rectangles do not
        /// meet, and IsOverlapWith detects that case by reference.
        /// </summary>
        public static readonly FaceLocation Empty = new FaceLocation
            {
                PosX = 0,
                PosY = 0,
                Width = 0,
                Height = 0
            };

        /// <summary>
        /// x coordinate
        /// </summary>
        public double PosX { get; set; }

        /// <summary>
        /// y coordinate
        /// </summary>
        public double PosY { get; set; }

        /// <summary>
        /// width
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// height
        /// </summary>
        public int Height { get; set; }

        public override string ToString()
        {
            // Invariant culture keeps the decimal point a dot, so the commas stay the only
            // separators Parse splits on.
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}",
                PosX, PosY, Width, Height);
        }

        public bool EqualLocation(FaceLocation other)
        {
            if (other == null)
            {
                return false;
            }

            // Positions are compared with a tolerance of 0.01 and sizes exactly, and a null other
            // is never equal.
            return Math.Abs(PosX - other.PosX) < 0.01
                && Math.Abs(PosY - other.PosY) < 0.01
                && Width == other.Width && Height == other.Height;
        }

        public static FaceLocation Parse(string location)
        {
            if (!string.IsNullOrEmpty(location))
            {
                string[] strArray = location.Split(',');
                // Fields past the fourth are ignored, and a non-numeric field makes the Parse call
                // throw instead of returning null. Example: "10.5,20,30,40" gives PosX 10.5, PosY
                // 20, Width 30, Height 40.
                if (strArray != null && strArray.Length >= 4)
                {
                    return new FaceLocation
                    {
                        PosX = double.Parse(strArray[0], CultureInfo.InvariantCulture),
                        PosY = double.Parse(strArray[1], CultureInfo.InvariantCulture),
                        Width = int.Parse(strArray[2], CultureInfo.InvariantCulture),
                        Height = int.Parse(strArray[3], CultureInfo.InvariantCulture)
                    };
                }
            }

            return null;
        }

        public static void UpdateLocationToPhotoSize(FaceLocation location, int photoWidth, int photoHeight)
        {
            if (location == null)
            {
                return;
            }

            // Mutates the rectangle in place. The start is moved to the photo origin if it is
            // negative, and the far edges are pulled back to the photo's right and bottom.
            if (location.PosX < 0)
            {
                location.PosX = 0;
            }

            if (location.PosY < 0)
            {
                location.PosY = 0;
            }

            // Width is trimmed after the position clamp, so it uses the clamped start. Example:
            // PosX 90 and Width 20 in a 100-wide photo give Width 10. The cast truncates a
            // fractional result.
            if (location.PosX + location.Width > photoWidth)
            {
                location.Width = (int)(photoWidth - location.PosX);
            }

            if (location.PosY + location.Height > photoHeight)
            {
                location.Height = (int)(photoHeight - location.PosY);
            }
        }

        public static bool CheckLocationRange(FaceLocation location, int photoWidth, int photoHeight)
        {
            if (location == null)
            {
                return false;
            }

            // True only when the whole rectangle lies inside the photo. Edges lying exactly on the
            // border count as inside.
            return (location.PosX >= 0
                        && location.PosX + location.Width <= photoWidth
                        && location.PosY >= 0
                        && location.PosY + location.Height <= photoHeight);
        }

        public bool IsOverlapWith(FaceLocation otherLocation)
        {
            FaceLocation location = Intersect(this, otherLocation);
            if (location == FaceLocation.Empty)
            {
                return false;
            }

            // The ratio divides by this rectangle's area, not the other's, so the result can
            // differ depending on which rectangle calls. Example: (0,0,100,100) against
            // (50,0,100,100) intersects in a 50x100 box, giving 5000/10000 = 0.5, which is not
            // above 0.55, so the result is false.
            int numerator = location.Width * location.Height;
            int denominator = Width * Height;

            double percent = numerator / (double)denominator;

            return percent > overlapsPercent;
        }

        private static FaceLocation Intersect(FaceLocation location1, FaceLocation location2)
        {
            // The intersection runs from the larger left edge to the smaller right edge, and the
            // same way vertically. A span that is zero or negative means there is no overlap.
            double minX = location1.PosX >= location2.PosX ? location1.PosX : location2.PosX;
            double maxX = (location1.PosX + (double)location1.Width) >= (location2.PosX + (double)location2.Width)
                ? (location2.PosX + (double)location2.Width) : (location1.PosX + (double)location1.Width);
            if (maxX - minX < double.Epsilon)
            {
                return FaceLocation.Empty;
            }

            double minY = location1.PosY >= location2.PosY ? location1.PosY : location2.PosY;
            double maxY = (location1.PosY + (double)location1.Height) >= (location2.PosY + (double)location2.Height)
                ? (location2.PosY + (double)location2.Height) : (location1.PosY + (double)location1.Height);
            if (maxY - minY < double.Epsilon)
            {
                return FaceLocation.Empty;
            }

            // Sizes are rounded to the nearest integer by adding 0.5 before truncating.
            return new FaceLocation
                {
                    PosX = minX,
                    PosY = minY,
                    Width = (int)(maxX - minX + 0.5),
                    Height = (int)(maxY - minY + 0.5)
                };
        }
    }
}
