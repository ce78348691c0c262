using System;
using System.Collections;

namespace EvdaZa.Helper
{
	/// <summary>
	/// Lets a binding path index any enumerable, e.g. Path=[2] gives its third item; an index
	/// past the end gives null.
	/// </summary>
	public class BindingCollectionIndexer
	{
		private readonly IEnumerable collection;

		public BindingCollectionIndexer(IEnumerable collection)
		{
			if (collection == null)
				throw new ArgumentNullException("collection");

			this.collection = collection;
		}

		public object this[int index]
		{
			get
			{
				if (index >= 0)
				{
					foreach (var item in collection)
					{
						if (index-- == 0)
							return item;
					}
				}
				return null;
			}
		}
	}
}
