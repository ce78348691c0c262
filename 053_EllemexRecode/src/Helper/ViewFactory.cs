/*
 * Builds ICollectionViews of profile attribute items for selection lists, keeping only entries the
 * encoder property supports. Most builders cast the attribute to ProfileAttributeExtended to reach
 * its SupportedItems and return an empty view when that cast fails or the encoder property is
 * missing or unsupported. Items whose lowercase ID is in masterItems or masterItemsCustom bypass
 * the encoder check. Each filtered result is copied to an array, so the view is a snapshot taken
 * at build time. Extension methods then move a view's current item to match a stored value or
 * write a chosen caption back into the attribute.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Encoding;
using Ellemex.Recode.JobManager;

namespace Ellemex.Recode.Helper
{
    public static class ViewFactory
    {
        public delegate bool CustomFilter<T>(ProfileAttributeItem<T> item);

        /// <summary>
        /// True when the item's ID, turned to a lowercase string, equals "keeporiginal"; null items
        /// give false.
        /// </summary>
        public static bool KeepOriginalFilter<T>(ProfileAttributeItem<T> item)
        {
            return (item != null) && (item.ID.ToString().ToLower() == ID_KEEP_ORIGINAL);
        }

        /// <summary>
        /// Moves to the first item equal to value. When none matches, the current position is left
        /// unchanged and whatever item it points to is returned, not value.
        /// </summary>
        public static T UpdateCurrentSelectionSimpleType<T>(this ICollectionView view, T value)
        {
            if (view == null)
                return value;

            // move to manually added item
            foreach (var item in view)
            {
                if (item.Equals(value))
                {
                    view.MoveCurrentTo(item);
                    break;
                }
            }
            return (T)view.CurrentItem;
        }

        /// <summary>
        /// Matches by item ID. Returns value when there is no current item or the current item's ID
        /// equals it; otherwise returns the current item's ID. Example: value 5 absent and current
        /// ID 3 gives 3, so the caller learns the shown selection.
        /// </summary>
        public static T UpdateCurrentSelection<T>(this ICollectionView view, T value)
        {
            if (view == null)
                return value;

            // move to manually added item if defined
            foreach (var item in view)
            {
                var itm = item as ProfileAttributeItem<T>;
                if (itm.ID.Equals(value))
                {
                    view.MoveCurrentTo(item);
                    break;
                }
            }

            var currItem = view.CurrentItem as ProfileAttributeItem<T>;
            return ((currItem == null) || currItem.ID.Equals(value)) ? value : currItem.ID;
        }

        /// <summary>
        /// Caption comparison is exact and case-sensitive; the first match sets the attribute's ID,
        /// and with no match the raw text is parsed by LoadFromString.
        /// </summary>
        public static void SetAttributeItem<T>(this ICollectionView view, string value, ProfileAttribute<T> profileAttribute)
        {
            if (view == null)
                return;

            foreach (var item in view)
            {
                var itm = item as ProfileAttributeItem<T>;
                if (itm.Caption == value)
                {
                    profileAttribute.ID = itm.ID;
                    return;
                }
            }

            profileAttribute.LoadFromString(value);
        }

        /// <summary>
        /// All supported items unfiltered, or an empty view when the attribute is not extended.
        /// </summary>
        public static ICollectionView EncoderIndependantView<T>(ProfileAttribute<T> attribute)
        {
            var extAttr = attribute as ProfileAttributeExtended<T>;
            return (extAttr != null) ? new CollectionViewSource { Source = extAttr.SupportedItems }.View : new CollectionViewSource().View;
        }

        /// <summary>
        /// With a custom filter, that filter alone decides and the encoder's HasSupportedItems is
        /// not required. Without one, an item stays only if its LicenseLim is not LimNoHidden and
        /// either its ID is keeporiginal or the encoder supports that ID.
        /// </summary>
        public static ICollectionView EncoderDependantView<T>(ProfileAttribute<T> attribute, IEncoderProperty<T> encoderProperty, CustomFilter<T> CustomFilter = null)
        {
            var extAttr = attribute as ProfileAttributeExtended<T>;
            if ((extAttr == null) || (encoderProperty == null) || !encoderProperty.IsSupported ||
               (CustomFilter == null && !encoderProperty.HasSupportedItems()))
                return new CollectionViewSource().View;

            var filteredItems = extAttr.SupportedItems.Where(item => CustomFilter != null ?
                                CustomFilter(item) :
                                ((item.LicenseLim != RecodeLimitationState.LimNoHidden) &&
                                (masterItems.Contains(item.ID.ToString().ToLower()) || encoderProperty.SupportsValue(item.ID))));

            return new CollectionViewSource { Source = filteredItems.ToArray() }.View;
        }

        /// <summary>
        /// Same as the overload above but tests the item's NumValue against an integer property and
        /// applies no license check.
        /// </summary>
        public static ICollectionView EncoderDependantView<T>(ProfileAttribute<T> attribute, IEncoderProperty<int> encoderProperty, CustomFilter<T> CustomFilter = null)
        {
            var extAttr = attribute as ProfileAttributeExtended<T>;
            if ((extAttr == null) || (encoderProperty == null) || !encoderProperty.IsSupported ||
               (CustomFilter == null && !encoderProperty.HasSupportedItems()))
                return new CollectionViewSource().View;

            var filteredItems = extAttr.SupportedItems.Where(item => CustomFilter != null ?
                                CustomFilter(item) :
                                (masterItems.Contains(item.ID.ToString().ToLower()) || encoderProperty.SupportsValue(item.NumValue)));

            return new CollectionViewSource { Source = filteredItems.ToArray() }.View;
        }

        public static ICollectionView EncoderDependantView<T>(ProfileAttribute<T> attribute, IEncoderProperty<double> encoderProperty)
        {
            var extAttr = attribute as ProfileAttributeExtended<T>;
            if ((extAttr == null) || (encoderProperty == null) || !encoderProperty.IsSupported || !encoderProperty.HasSupportedItems())
                return new CollectionViewSource().View;

            // NumValue is divided by 1000.0 before the check; example: NumValue 48000 is tested as
            // 48.0.
            var filteredItems = extAttr.SupportedItems.Where(item => masterItems.Contains(item.ID.ToString().ToLower()) || encoderProperty.SupportsValue(item.NumValue / 1000.0));
            return new CollectionViewSource { Source = filteredItems.ToArray() }.View;
        }

        /// <summary>
        /// Yields i / till for i = from, from+step, ... up to till, kept when supported. With the
        /// defaults 0, 10, 2 the candidates are 0.0, 0.2, 0.4, 0.6, 0.8 and 1.0.
        /// </summary>
        public static ICollectionView EncoderDependantDoubleList(IEncoderProperty<double> encoderProperty,
                                                                int from = 0, int till = 10, int step = 2)
        {
            if ((encoderProperty == null) || !encoderProperty.IsSupported || !encoderProperty.HasSupportedItems())
                return new CollectionViewSource().View;

            List<double> filteredItems = new List<double>();
            for (int i = from; i <= till; i += step)
            {
                double val = (double)i / till;
                if (encoderProperty.SupportsValue(val))
                    filteredItems.Add(val);
            }

            return new CollectionViewSource { Source = filteredItems }.View;
        }

        /// <summary>
        /// Only for properties restricted to OnlyReadable; otherwise empty. The view lists the
        /// encoder's own supported values as they are.
        /// </summary>
        public static ICollectionView EncoderOnlyDependantView<T>(IEncoderProperty<T> encoderProperty)
        {
            if ((encoderProperty == null) || !encoderProperty.IsSupported ||
               !encoderProperty.HasSupportedItems() || encoderProperty.Restriction != PropertyRestriction.OnlyReadable)
                return new CollectionViewSource().View;

            var filteredItems = encoderProperty.SupportedValues.Select(val => val);

            return new CollectionViewSource { Source = filteredItems.ToArray() }.View;
        }

        public static ICollectionView EncoderResolutionView<T>(ProfileAttribute<T> attribute, IEncoderProperty<int> encoderWidth, IEncoderProperty<int> encoderHeight)
        {
            var extAttr = attribute as ProfileAttributeExtended<T>;
            if ((extAttr == null) || (encoderHeight == null) || !encoderHeight.IsSupported || (encoderWidth == null) || !encoderWidth.IsSupported)
                return new CollectionViewSource().View;

            // NumValue packs width and height: integer division by 10000 gives width, remainder
            // gives height, so 19201080 is tested as 1920 by 1080. Both must be supported;
            // keeporiginal and custom bypass the test.
            var filteredItems = extAttr.SupportedItems.Where(item => masterItemsCustom.Contains(item.ID.ToString().ToLower()) ||
                                                               (encoderWidth.SupportsValue(item.NumValue / 10000) && encoderHeight.SupportsValue(item.NumValue % 10000)));

            return new CollectionViewSource { Source = filteredItems.ToArray() }.View;
        }

        #region members

        private const string ID_KEEP_ORIGINAL = "keeporiginal";
        private const string ID_CUSTOM = "custom";

        /// <summary>
        /// Compared against lowercase ID strings, so these constants must stay lowercase.
        /// </summary>
        private static string[] masterItems = { ID_KEEP_ORIGINAL };
        private static string[] masterItemsCustom = { ID_KEEP_ORIGINAL, ID_CUSTOM };
        #endregion
    }
}
