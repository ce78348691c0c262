using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace EvdaZa.Extensions
{
  /// <summary>
  ///   Provides helpfull extension methods related to the ICollectionView.
  /// </summary>
  public static class CollectionViewExtensions
  {
    /// <summary>
    ///   Creates a collection view from an IEnumerable.
    /// </summary>
    /// <returns>Newly created collection view.</returns>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
      Justification = "If the argument is null we want to pass it further to the createView method to let it decide what should be done.")]
    public static ICollectionView CreateView(this IEnumerable collectionSource, Predicate<object> filter)
    {
      // A null source is passed on unchecked; the filter is set on whatever view the
      // CollectionViewSource produces.
      ICollectionView view = CreateView(collectionSource);
      view.Filter = filter;

      return view;
    }

    /// <summary>
    ///   Creates a collection view from an IEnumerable.
    /// </summary>
    /// <returns>Newly created collection view.</returns>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
      Justification = "If the argument is null we want to pass it further to the createView method to let it decide what should be done.")]
    public static ICollectionView CreateView(this IEnumerable collectionSource)
    {
      // Going through CollectionViewSource picks the view type WPF would use for this source, so
      // lists get a list view and plain enumerations a read-only enumerable view.
      var cvs = new CollectionViewSource { Source = collectionSource };
      return cvs.View;
    }

    /// <summary>
    ///   Creates the view from enum.
    /// </summary>
    /// <param name="enumType">Type of the enum.</param>
    /// <returns>The created view. It contains all values from the enum as they are in the enum.</returns>
    /// <exception cref="System.ArgumentNullException">enumType</exception>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
      Justification = "We have a sedicated error handling code.")]
    public static ICollectionView CreateViewFromEnum(this Type enumType)
    {
      if (enumType == null)
      {
        throw new ArgumentNullException("enumType");
      }
      // Only enum types get a view of their values; any other type fails the trace and still
      // returns an empty view so callers never get null.
      if (enumType.IsEnum)
      {
        var values = Enum.GetValues(enumType);
        ICollectionView view = CreateView(values);
        // Selecting the first value makes the declared first member the initial current item
        // instead of no selection.
        view.MoveCurrentToFirst();
        return view;
      }

      Trace.Fail("Invalid state.");
      return CreateView(new List<string>());
    }

    /// <summary>
    ///   Gets a collection view group this is the current group or null.
    ///   It uses the PropertyGroupDescription with the index of 0.
    /// </summary>
    /// <param name="view">The view which may be grouped.</param>
    /// <param name="currentItem">The current item.</param>
    /// <returns>A collection view group this is the current group or null.</returns>
    [SuppressMessage(
      "Microsoft.Design", "CA1062:Validate arguments of public methods",
      MessageId = "0", Justification = "When null should be passed so we can validate it and throw or just ignore since it is just an extension method.")]
    public static CollectionViewGroup GetGroupFromCurrentItem(this ICollectionView view, object currentItem)
    {
      // Only the first group description is consulted, so a view with several grouping levels is
      // matched on its top level only.
      if (view != null && currentItem != null)
      {
        // Throws when the view has no group descriptions; callers must pass a grouped view.
        object groupName = view.GroupDescriptions[0].GroupNameFromItem(currentItem, 0, CultureInfo.CurrentCulture);
        return
          view.Groups.Cast<CollectionViewGroup>().FirstOrDefault(group => group.Name.Equals(groupName));
      }
      return null;
    }

    /// <summary>
    ///   Gets a index of a group from an item index of a collection view.
    ///   The group index is position of a group containing the item.
    /// </summary>
    /// <param name="view">The view with the grouped data.</param>
    /// <param name="itemIndex">Item index.</param>
    /// <returns>A group index or -1.</returns>
    public static Int32 GetGroupIndexFromItemIndex(this ICollectionView view, int itemIndex)
    {
      if (view != null && view.Groups != null)
      {
        int groupIndex = 0;
        // Walks the top-level groups, subtracting each group's count so the index becomes relative
        // to the next group. With groups of 3 and 4 items, item index 5 skips the first group
        // (5-3=2) and falls in group 1.
        foreach (CollectionViewGroup group in view.Groups)
        {
          if (itemIndex < group.ItemCount)
          {
            return groupIndex;
          }
          ++groupIndex;
          itemIndex -= group.ItemCount;
        }
      }
      // Reached for a null view, an ungrouped view, or an index past the last group's end.
      return -1;
    }

    /// <summary>
    ///   Moves the current item to the one provided or to the first item.
    /// </summary>
    /// <param name="view">Present view.</param>
    /// <param name="item">The item to which to move current to or just prefer it when moving to the first item.</param>
    [SuppressMessage(
     "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
     Justification = "We are doing validation who convert it to the proper exception type.")]
    public static void MoveCurrentToItemOrFirst(this ICollectionView view, object item)
    {
      if (view == null)
      {
        throw new ArgumentNullException("view");
      }

      // A null item, or one the view does not contain, falls back to the first item rather than
      // clearing the current item.
      if (item != null && view.Contains(item))
      {
        view.MoveCurrentTo(item);
        return;
      }

      view.MoveCurrentToFirst();
    }

    /// <summary>
    /// Gets a value indicating whether null has been supplied or the specified self is empty.
    /// </summary>
    [SuppressMessage(
      "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
      Justification = "As this is extension method we can pass null and thus we are checking it explicitly.")]
    public static bool IsNullOrEmpty(this ICollectionView self)
    {
      return self == null || self.IsEmpty;
    }
  }
}
