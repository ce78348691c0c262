using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace EvdaZa.Extensions
{
  public static class ObservableCollectionExtensions
  {
    /// <summary>
    /// Moves all source items to another position in the collection.
    /// </summary>
    /// <typeparam name="T">Collection item type.</typeparam>
    /// <param name="self">The collection to operate on.</param>
    /// <param name="list">A collection of source items.</param>
    /// <param name="insertPosition">The target position.</param>
    public static void Move<T>(this ObservableCollection<T> self, IList list, int insertPosition)
    {
      if (self == null)
        throw new ArgumentNullException("self");
      if (list == null)
        throw new ArgumentNullException("list");
      if (insertPosition < 0)
        throw new ArgumentOutOfRangeException("insertPosition");

      int target = insertPosition;
      foreach (object item in list)
      {
        if (!(item is T))
          throw new ArgumentException("list item has invalid type", "list");

        int oldIndex = self.IndexOf((T)item);
        if (oldIndex < 0)
          throw new ArgumentException("list item not found", "list");

        // An item before the target shifts the later items left when removed, so it is placed at
        // target - 1; the target itself stays put.
        if (oldIndex < target - 1)
          self.Move(oldIndex, target - 1);
        else if (oldIndex >= target)
        {
          if (oldIndex > target)
            self.Move(oldIndex, target);
          ++target;
        }
      }
    }
  }
}
