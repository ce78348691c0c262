using System;

namespace EvdaZa
{
	/// <summary>
	/// The old and the new value of a changed property.
	/// </summary>
	public class PropertyChangedEventArgs<T> : EventArgs
	{
		public PropertyChangedEventArgs(T oldValue, T newValue)
		{
			OldValue = oldValue;
			NewValue = newValue;
		}

		public T OldValue { get; private set; }

		public T NewValue { get; private set; }
	}
}
