/*
 * Treats two ViewModeInfo entries as equal when their UIName values match, with one shared
 * comparer available through Instance.
 */
using System;
using System.Collections.Generic;
using Ellemex.Framework.Wpf;
using MiniHub.Views;

namespace MiniHub.ViewModels
{
    class ViewModelInfoComparer : IEqualityComparer<ViewModeInfo>
    {
        /// <summary>
        /// Null matches only null; a non-null entry is then judged by UIName alone.
        /// </summary>
        public bool Equals(ViewModeInfo x, ViewModeInfo y)
        {
            if (x == null)
            {
                return (y == null);
            }

            if (y == null)
            {
                return (x == null);
            }

            return x.UIName == y.UIName;
        }

        public int GetHashCode(ViewModeInfo obj)
        {
            if (obj == null)
            {
                // Null entries are rejected here, though Equals accepts them. A null UIName hashes
                // to 0.
                throw new ArgumentNullException("obj");
            }

            object uiName = obj.UIName;
            return uiName == null ? 0 : uiName.GetHashCode();
        }

        private static IEqualityComparer<ViewModeInfo> instance = new ViewModelInfoComparer();

        public static IEqualityComparer<ViewModeInfo> Instance
        {
            get { return instance; }
        }
    }
}
