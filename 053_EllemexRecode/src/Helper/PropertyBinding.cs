#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Data;
 
namespace Ellemex.Recode.Helper {
	/// <summary>
	/// Provides a strongly-typed value binding for a dependency property path on a source object.
	/// </summary>
	/// <typeparam name="T">The type of the property to bind.</typeparam>
	public class PropertyBinding<T> : DependencyObject, IDisposable {
		/// <summary>
		/// Gets or sets the Value of the bound property.
		/// </summary>
		/// <value>A <typeparamref name="T">T</typeparamref> instance.</value>
		[SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
		public T Value {
			// Without a resolved binding, this returns default(T).
			get { return (T)GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}

		/// <summary>
		/// Identifies the Value dependency property of the binding.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(T), typeof(PropertyBinding<T>), new PropertyMetadata(Value_Changed));

		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyBinding{T}"/> class.
		/// </summary>
		/// <param name="source">The source object for binding.</param>
		/// <param name="path">The property to bind.</param>
		public PropertyBinding(Object source, String path)
			:this(source, BindingMode.OneWay, path) {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyBinding{T}"/> class.
		/// </summary>
		/// <param name="source">The source object for binding.</param>
		/// <param name="propertyPath">The DependencyProperty descriptor[s] which together describe the property path to bind.</param>
		public PropertyBinding(Object source, params DependencyProperty[] propertyPath)
			:this(source, GetPathFromProperties(propertyPath)) {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyBinding{T}"/> class.
		/// </summary>
		/// <param name="source">The source object for binding.</param>
		/// <param name="mode">The <see cref="BindingMode">binding mode</see> for this instance.</param>
		/// <param name="propertyPath">The DependencyProperty descriptor[s] which together describe the property path to bind.</param>
		public PropertyBinding(Object source, BindingMode mode, params DependencyProperty[] propertyPath)
			:this(source, mode, GetPathFromProperties(propertyPath)) {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyBinding{T}"/> class.
		/// </summary>
		/// <param name="source">The source object for binding.</param>
		/// <param name="mode">The <see cref="BindingMode">binding mode</see> for this instance.</param>
		/// <param name="path">The property to bind.</param>
		public PropertyBinding(Object source, BindingMode mode, String path) {
			// The binding targets this object's own ValueProperty, so every source update flows
			// through Value_Changed and raises ValueChanged; with TwoWay mode, setting Value
			// writes back to the source.
			BindingOperations.SetBinding(
				this,
				ValueProperty,
				new Binding(path) {
					Source = source,
					Mode = mode
				});
		}

		/// <summary>
		/// Occurs when the value of the bound property has changed.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<T>> ValueChanged;

		/// <summary>
		/// WPF invokes this static callback only when the stored value actually changes, and only
		/// for PropertyBinding&lt;T&gt; instances, so the cast of d holds; casting OldValue or
		/// NewValue throws if the bound source yields a value that is not a T.
		/// </summary>
		private static void Value_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			((PropertyBinding<T>)d).Value_Changed((T)e.OldValue, (T)e.NewValue);
		}

		private void Value_Changed(T oldValue, T newValue) {
			// With no subscribers, the change is still stored but no event args are created.
			if (ValueChanged != null) {
				ValueChanged(this, new PropertyChangedEventArgs<T> { OldValue = oldValue, NewValue = newValue });
			}
		}

		/// <summary>
		/// Joins the descriptor names in order, so properties A and B give the path "A.B"; each
		/// descriptor contributes only its Name, not its owner type.
		/// </summary>
		private static String GetPathFromProperties(DependencyProperty[] propertyPath) {
			var names = propertyPath.Select(item => item.Name).ToArray();
			return String.Join(".", names);
		}

		#region IDisposable Members

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="releaseManagedResources">
		/// <b>true</b> to release both managed and unmanaged resources;
		/// <b>false</b> to release only unmanaged resources.
		/// </param>
		protected virtual void Dispose(Boolean releaseManagedResources) {
			// The disposed flag makes repeated Dispose calls harmless; a call with false releases
			// nothing because the binding is the only resource held.
			if (releaseManagedResources && !this.disposed) {
				// Clearing the binding detaches this object from the source, so later source
				// changes no longer update Value or raise ValueChanged.
				BindingOperations.ClearBinding(this, ValueProperty);
				this.disposed = true;
			}
		}

		private bool disposed = false;

		/// <summary>
		/// Releases unmanaged and managed resources.
		/// </summary>
		public void Dispose() {
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
