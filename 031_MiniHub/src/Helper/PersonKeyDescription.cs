/*
 * Groups FaceItemViewModel items by their numeric PersonKey, so items with equal names but
 * different keys fall into separate groups. A null item or any other item type raises an argument
 * exception.
 */
namespace MiniHub.Helper
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using MiniHub.ViewModels;

    public class PersonKeyDescription : GroupDescription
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

            return model.PersonKey;
        }
    }
}
