using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace EvdaZa
{
	/// <summary>
	/// A read-only observable mirror of a source collection: each source item is shown as the
	/// wrapper that the wrap function makes for it, in the same order, and every change of the
	/// source (add, remove, replace, move, reset) is repeated on the wrappers.
	/// </summary>
	public class ObservableWrappedCollection<TSource, TWrapped> : ReadOnlyObservableCollection<TWrapped>
	{
		private readonly ObservableCollection<TSource> source;
		private readonly Func<TSource, TWrapped> wrap;

		public ObservableWrappedCollection(ObservableCollection<TSource> source, Func<TSource, TWrapped> wrap)
			: base(new ObservableCollection<TWrapped>())
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (wrap == null)
				throw new ArgumentNullException("wrap");

			this.source = source;
			this.wrap = wrap;
			foreach (var item in source)
				Items.Add(wrap(item));
			source.CollectionChanged += Source_CollectionChanged;
		}

		private void Source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			var wrapped = (ObservableCollection<TWrapped>)Items;
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					for (int i = 0; i < e.NewItems.Count; i++)
						wrapped.Insert(e.NewStartingIndex + i, wrap((TSource)e.NewItems[i]));
					break;
				case NotifyCollectionChangedAction.Remove:
					for (int i = 0; i < e.OldItems.Count; i++)
						wrapped.RemoveAt(e.OldStartingIndex);
					break;
				case NotifyCollectionChangedAction.Replace:
					for (int i = 0; i < e.NewItems.Count; i++)
						wrapped[e.NewStartingIndex + i] = wrap((TSource)e.NewItems[i]);
					break;
				case NotifyCollectionChangedAction.Move:
					wrapped.Move(e.OldStartingIndex, e.NewStartingIndex);
					break;
				default:
					wrapped.Clear();
					foreach (var item in source)
						wrapped.Add(wrap(item));
					break;
			}
		}
	}
}
