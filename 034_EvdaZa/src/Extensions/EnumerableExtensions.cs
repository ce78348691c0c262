using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace EvdaZa.Extensions
{
  /// <summary>
  /// Provides helper extension methods for IEnumerable.
  /// It also provides equivalent of looking for index from Linq on the enumerable. 
  ///   ( FindIndex instead of FindIndex(inverted Contains). )
  /// </summary>
  public static class EnumerableExtensions
  {
    /// <summary>
    /// When the IEnumerable implements IList than it uses the IndexOf fro IList otherwise the method FindIndex to find the index of the item agains iterate the collection.
    /// </summary>
    /// <typeparam name="T">Item type.</typeparam>
    /// <returns>-1 when the item isn't in the collection otherwise the index of the item.</returns>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
       Justification = "This condition is here and it will short-curcut the evaluation when the ILIst is not null.")]
    public static int IndexOf<T>(this IEnumerable<T> items, T item)
    {
      // The non-generic IList check lets arrays and List<T> answer through their own IndexOf
      // without enumerating.
      var list = items as IList;
      if (list != null)
      {
        return list.IndexOf(item);
      }
      // Calls Equals on each element, so a null element in the sequence throws a
      // NullReferenceException.
      return FindIndex(items, i => i.Equals(item));
    }

    /// <summary>
    /// Search for the item, gets it index if found and return it.
    /// It is utilizing the method predicate to find the item.
    /// </summary>
    /// <typeparam name="T">Item type.</typeparam>
    /// <param name="list">Collection.</param>
    /// <param name="match">Predicate function.</param>
    /// <returns>-1 when the item isn't in the collection otherwise the index of the item.</returns>
    public static int FindIndex<T>(this IEnumerable<T> list, Predicate<T> match)
    {
      if (list == null)
      {
        throw new ArgumentNullException("list");
      }
      if (match == null)
      {
        throw new ArgumentNullException("match");
      }
      int index = 0;
      // The index counts items in enumeration order, so it matches positions only for sequences
      // with a stable order.
      foreach (T item in list)
      {
        if (match(item))
        {
          return index;
        }
        ++index;
      }

      return -1;
    }

    /// <summary>
    /// Determines wherever if they contain the same values. It uses the provided method to determine the equality on the elements. 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="first">The first.</param>
    /// <param name="second">The second.</param>
    /// <param name="equals">Method to use to compare the values.</param>
    /// <returns>
    ///     <c>true</c> if [is equal] [the specified first]; otherwise, <c>false</c>.
    /// </returns>
    /// <exception cref="System.ArgumentNullException">equals</exception>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
      Justification = "This is extension method and thus handling nulls")]
    public static bool EqualAll<T>(this IEnumerable<T> first, IEnumerable<T> second, Func<Object, Object, bool> equals)
    {
      if (equals == null)
      {
        throw new ArgumentNullException("equals");
      }
      // Two null sequences count as equal; one null and one non-null never do.
      if (first == null)
      {
        return (second == null);
      }
      if (second == null)
      {
        return false;
      }
      using (IEnumerator<T> myEnum = first.GetEnumerator())
      using (IEnumerator<T> otherEnum = second.GetEnumerator())
      {
        // Both enumerators advance together; running out on either side before the other means
        // differing lengths and returns false.
        while (myEnum.MoveNext())
        {
          if (!otherEnum.MoveNext())
          {
            return false;
          }

          if (!equals(myEnum.Current, otherEnum.Current))
          {
            return false;
          }
        }
        // The first sequence is exhausted, so any extra item left in the second makes the lengths
        // differ.
        if (otherEnum.MoveNext())
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Determines wherever if they contain the same values.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="first">The first.</param>
    /// <param name="second">The second.</param>
    /// <returns>
    ///     <c>true</c> if [is equal] [the specified first]; otherwise, <c>false</c>.
    /// </returns>
    public static bool EqualAll<T>(this IEnumerable<T> first, IEnumerable<T> second)
    {
      // Object.Equals handles null elements on either side, unlike calling Equals on the element
      // itself.
      return first.EqualAll(second, Object.Equals);
    }
  }
}
