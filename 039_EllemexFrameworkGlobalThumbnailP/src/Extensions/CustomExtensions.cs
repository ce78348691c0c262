/*
 * Extension helpers that test whether a WPF Size or Rect has an empty area and that compute a
 * default return value from a delegate's declared return type.
 */
using System;
using System.Windows;

namespace Ellemex.Framework.GlobalThumbnailProvider.Extensions
{
    public static class CustomExtensions
    {
        public static bool HasEmptyArea(this Size size)
        {
            return size.Width <= 0 || size.Height <= 0;
        }

        public static bool HasEmptyArea(this Rect rect)
        {
            return rect.Width <= 0 || rect.Height <= 0;
        }

        ///
        /// Gets default return value of specified delegate method.
        ///
        public static object DefaultReturnValue(this Delegate method)
        {
            if (method == null)
            {
                throw new System.ArgumentNullException("method");
            }
            if (method.Method.ReturnType.Equals(typeof(void)))
            {
                return null;
            }
            if (method.Method.ReturnType.Equals(typeof(string)))
            {
                return string.Empty;
            }
            // Value types get their zero value, so a delegate returning int gives 0. A reference
            // type other than string needs a public parameterless constructor, or CreateInstance
            // throws.
            return System.Activator.CreateInstance(method.Method.ReturnType);
        }
    }

}
