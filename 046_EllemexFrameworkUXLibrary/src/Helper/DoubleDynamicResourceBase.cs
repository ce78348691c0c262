using System;
using System.Windows;
using System.Windows.Controls;

namespace Ellemex.Framework.UXLibrary.Helper {
	/// <summary>
	/// Base class for double-typed dynamic resources.
	/// 
	/// Double dynamics resources are classes for latent readers of a resource.
	/// You can specify the key for a resource and the default value of the DynamicResource
	/// class. When someone requests the value, the system reads the key and sets the value
	/// of the class in addition to the set ResourceValue of the class. Thereby it is
	/// possible to get the base resource which is specified in the style where this
	/// class is contained.
	/// </summary>
	public class DoubleDynamicResourceBase<T> : InvisibleHelperElement where T : class {
		#region ResourceKey

		/// <summary>
		/// The dependency property for the resource key.
		/// </summary>
		public static readonly DependencyProperty ResourceKeyProperty = DependencyProperty.Register ("ResourceKey",
			typeof (string), typeof (DoubleDynamicResourceBase<T>),
			new PropertyMetadata (OnResourceKeyChanged));
		
		/// <summary>
		/// Gets the key of the resource to read before reading itself.
		/// </summary>
		public string ResourceKey {
			get { return (string) GetValue (ResourceKeyProperty); }
			set { SetValue (ResourceKeyProperty, value); }
		}

		/// <summary>
		/// Initializes the value of the ResourceValue of this object in the given event of a changing
		/// resource key and getting a new one.
		/// </summary>
		/// <param name="d">The sender and instance of this object</param>
		/// <param name="e">Information about the event</param>
		private static void OnResourceKeyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			// A dynamic reference resolves lazily through the element's resource lookup, so it
			// picks up resources from the enclosing style or tree.
			DoubleDynamicResourceBase<T> source = (DoubleDynamicResourceBase<T>) d;
			// A null key is turned into an empty string because SetResourceReference needs a key
			// object.
			source.SetResourceReference (ResourceValueProperty, source.ResourceKey ?? "");
		}

		#endregion

		#region ResourceValue

		/// <summary>
		/// The dependency property for the resource value.
		/// </summary>
		public static readonly DependencyProperty ResourceValueProperty = DependencyProperty.Register ("ResourceValue",
			typeof (T), typeof (DoubleDynamicResourceBase<T>));

		/// <summary>
		/// Gets the value of the ResourceValue property of this instance.
		/// </summary>
		public T ResourceValue {
			get { return (T) GetValue (ResourceValueProperty); }
			set { SetValue (ResourceValueProperty, value); }
		}

		#endregion
	};
}
