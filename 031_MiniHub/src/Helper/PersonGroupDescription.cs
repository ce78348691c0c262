/*
 * Groups FaceItemViewModel items by person name, so items sharing a PersonName land in the same
 * group. A null item or any other item type is rejected with an argument exception.
 */
namespace MiniHub.Helper
{
    using System;
    using System.ComponentModel;
    using System.Globalization;

    using MiniHub.ViewModels;

    public class PersonGroupDescription : GroupDescription
    {
        public override object GroupNameFromItem(object item, int level, CultureInfo culture)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            FaceItemViewModel model = item as FaceItemViewModel;
            if (model == null)
            {
                throw new ArgumentException("Not an FaceItemViewModel", "item");
            }

            return model.PersonName as object;
        }
    }
}
