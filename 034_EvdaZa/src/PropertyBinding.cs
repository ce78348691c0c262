using System;
using System.Windows;
using System.Windows.Data;

namespace EvdaZa
{
	/// <summary>
	/// Binds a property path of a source object to a typed Value and reports its changes in
	/// ValueChanged, the way a WPF binding updates a control. Dispose ends the binding.
	/// </summary>
	public class PropertyBinding<T> : DependencyObject, IDisposable
	{
		public static readonly DependencyProperty ValueProperty =
			DependencyProperty.Register("Value", typeof(T), typeof(PropertyBinding<T>), new PropertyMetadata(OnValueChanged));

		public PropertyBinding(object source, string path)
			: this(source, BindingMode.OneWay, path)
		{
		}

		public PropertyBinding(object source, BindingMode mode, string path)
		{
			BindingOperations.SetBinding(this, ValueProperty, new Binding(path) { Source = source, Mode = mode });
		}

		public event EventHandler<PropertyChangedEventArgs<T>> ValueChanged;

		/// <summary>
		/// default(T) while the path does not resolve.
		/// </summary>
		public T Value
		{
			get { return (T)GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}

		private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var binding = (PropertyBinding<T>)d;
			var handler = binding.ValueChanged;
			if (handler != null)
				handler(binding, new PropertyChangedEventArgs<T>((T)e.OldValue, (T)e.NewValue));
		}

		public void Dispose()
		{
			// Later changes of the source no longer reach Value or ValueChanged.
			BindingOperations.ClearBinding(this, ValueProperty);
		}
	}
}
