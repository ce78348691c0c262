/*
 * Sorts wrapped person groups into named and unnamed stacks by returning each wrapper's
 * GroupingKind as its group name. Any other item type fails the cast.
 */
namespace MiniHub.Helper
{
    using System;
    using System.ComponentModel;
    using System.Globalization;

    // Custom grouping description
    public class FaceStackGroupDescription : GroupDescription
    {
        public override object GroupNameFromItem(object item, int level, CultureInfo culture)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            CollectionViewGroupWrapper wrapper = (CollectionViewGroupWrapper)item;

            return wrapper.GroupingKind;
        }
    }
}
