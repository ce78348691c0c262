/*
 * Extension helpers that round, shift and compare WPF Size, Point, Vector and Rect values, one
 * component at a time.
 */
using System;
using System.Windows;

namespace Ellemex.Framework.UXLibrary.Helper
{
    public static class MathExtensions
    {
        public static Size Ceiling(this Size value)
        {
            return new Size(Math.Ceiling(value.Width), Math.Ceiling(value.Height));
        }

        /// <summary>
        /// Returns the fraction above the floor, which lies in [0,1) for finite input: 2.75 gives
        /// 0.75, and -1.25 also gives 0.75 because its floor is -2.
        /// </summary>
        public static double FloorRest(this double value)
        {
            return value - Math.Floor(value);
        }

        public static Point FloorRest(this Point value)
        {
            return new Point(FloorRest(value.X), FloorRest(value.Y));
        }

        public static Size Floor(this Size value)
        {
            return new Size(Math.Floor(value.Width), Math.Floor(value.Height));
        }

        public static Vector Floor(this Vector value)
        {
            return new Vector(Math.Floor(value.X), Math.Floor(value.Y));
        }

        public static Size Add(this Size value, Vector offset)
        {
            return Add(value, offset.X, offset.Y);
        }

        /// <summary>
        /// Size rejects negative dimensions, so an offset that drives the width or height below
        /// zero throws ArgumentException.
        /// </summary>
        public static Size Add(this Size value, double offsetX, double offsetY)
        {
            return new Size(value.Width + offsetX, value.Height + offsetY);
        }

        public static Rect OffsetBy(this Rect value, Vector offset)
        {
            // Rect is a struct, so offsetting the copy leaves the caller's value unchanged.
            var result = value;
            result.Offset(offset);
            return result;
        }

        public static bool IsWithinTolerance(this Vector self, Vector value, double delta)
        {
            // A strict check on each axis: with a delta of 0.5, (1,1) and (1.4,0.6) match, while a
            // delta of 0 never matches.
            return Math.Abs(self.X - value.X) < delta && Math.Abs(self.Y - value.Y) < delta;
        }
    }
}
