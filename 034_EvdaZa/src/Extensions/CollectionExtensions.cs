using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace EvdaZa.Extensions
{
	/// <summary>
	/// Extension methods for the enumerable collection types.
	/// </summary>
	public static class CollectionExtensions
	{
		/// <summary>
		/// Determines whether the specified collection is <c>null</c> or has no elements.
		/// </summary>
		/// <param name="self">The collection to check.</param>
		/// <returns>
		/// 	<c>true</c> if <paramref name="self"/> is null or empty; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsNullOrEmpty(this IEnumerable self)
		{
			// OfType<object> skips null elements, so a sequence that holds only nulls counts as
			// empty.
			return (self == null || !self.OfType<object>().Any());
		}

		/// <summary>
		/// Determines whether specified index is valid for the specified collection.
		/// </summary>
		/// <param name="self">The collection to operate on.</param>
		/// <param name="index">The index.</param>
		/// <returns>
		/// 	<c>true</c> if the index is a valid index for the collection; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsValidIndex(this ICollection self, int index)
		{
			if (self == null)
				throw new ArgumentNullException("self");

			// Valid indexes run from 0 to Count - 1, so an empty collection has none.
			return (index >= 0 && index < self.Count);
		}

		/// <summary>
		/// Determines whether the specified collection has no elements.
		/// </summary>
		public static bool IsEmpty(this IEnumerable self)
		{
			if (self == null)
				throw new ArgumentNullException("self");

			return !self.Cast<object>().Any();
		}

		/// <summary>
		/// Adds the items to the collection in their order.
		/// </summary>
		public static void AddRange<T>(this ICollection<T> self, IEnumerable<T> items)
		{
			if (self == null)
				throw new ArgumentNullException("self");
			if (items == null)
				throw new ArgumentNullException("items");

			foreach (var item in items)
				self.Add(item);
		}
	}
}
