/*
 * Static helpers that walk the WPF visual tree. One collects every descendant with a given Name,
 * one climbs to the nearest ancestor of a type, and one returns the first descendant that matches
 * both name and type. Each recurses through VisualTreeHelper, so a very deep tree means a deep
 * call stack.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Ellemex.Framework.UXLibrary.Helper {
    public static class WpfTreeHelper
    {
        /// <summary>
        /// Appends to result instead of returning a new list, so callers can collect across several
        /// calls. Matches are added in pre-order, and the children of a matching element are still
        /// searched.
        /// </summary>
        public static void FindVisualChildren(DependencyObject parent, string theName, List<object> result) {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++) {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                var parts = child as FrameworkElement;
                if (parts != null) {
                    string nameStr = parts.Name;
                    if (nameStr == theName)
                        result.Add(parts);
                }

                FindVisualChildren(child, theName, result);
            }
        }

        /// <summary>
        /// Starts at the parent, so child itself is never returned. Returns null once the root is
        /// passed without a match.
        /// </summary>
        public static T FindTypedParent<T>(DependencyObject child) where T : FrameworkElement
        {
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);
            T parent = parentObject as T;
            if (parent != null)
                return parent; 
            if (parentObject != null)
                return FindTypedParent<T>(parentObject);
            return null;
        }

        /// <summary>
        /// Searches depth-first and returns the first hit in pre-order, even if other elements
        /// share the name. An element counts only when both its Name and its type match.
        /// </summary>
        public static T FindUniqueTypedChildByName<T>(DependencyObject parent, string name) where T : FrameworkElement

        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var current = VisualTreeHelper.GetChild(parent, i);

                var ch2 = current as FrameworkElement;
                var typedCh = current as T;
                if (ch2 != null && ch2.Name == name && typedCh != null)
                    return typedCh;

                var result = FindUniqueTypedChildByName<T>(current, name);
                if (result != null)
                    return result;
            }

            return null;
        }

    }
}
