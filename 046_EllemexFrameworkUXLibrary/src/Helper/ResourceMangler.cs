/*
 * ContentControl that keeps at most one entry in its own Resources: ResourceValue under
 * ResourceKey, so content placed inside it resolves that key locally. A change to either property
 * rebuilds the dictionary, and the control is non-focusable by default.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Ellemex.Framework.UXLibrary.Helper
{
	// workaround for: AvalonDock 1.3 messes with resources

	// to use it: add a namespace

	// xmlns:mangler="clr-namespace:Ellemex.Framework.UXLibrary.Helper;assembly=Elterix.UXLibrary"

	// wrap troubled resource into ResourceMangler-Tags (Resource key MUST be a x:Static) :

	// <mangler:ResourceMangler ResourceKey="{x:Static on:ELLEMEX.bc_ToolWindow}">
	//    <BitmapImage UriSource="Resources\ELLEMEX\ScenenCollectionTab Icon.png" />
	// </mangler:ResourceMangler>

	public class ResourceMangler : ContentControl
	{
		public static readonly DependencyProperty ResourceKeyProperty;
		public static readonly DependencyProperty ResourceValueProperty;

		static ResourceMangler()
		{
			ResourceKeyProperty = DependencyProperty.Register("ResourceKey", typeof(Object), typeof(ResourceMangler),
															  new UIPropertyMetadata(ParametersChanged));

			ResourceValueProperty = DependencyProperty.Register("ResourceValue", typeof(Object), typeof(ResourceMangler),
															  new UIPropertyMetadata(ParametersChanged));

			// This overrides only the default for this type, so the wrapper is skipped by keyboard
			// focus unless Focusable is set explicitly.
			UIElement.FocusableProperty.OverrideMetadata(typeof(ResourceMangler), new FrameworkPropertyMetadata(false));
		}

		public Object ResourceKey
		{
			get
			{
				return GetValue(ResourceKeyProperty);
			}
			set
			{
				SetValue(ResourceKeyProperty, value);
			}
		}

		public Object ResourceValue
		{
			get
			{
				return GetValue(ResourceValueProperty);
			}
			set
			{
				SetValue(ResourceValueProperty, value);
			}
		}

		private static void ParametersChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var target = (ResourceMangler)d;
			target.UpdateDictionary();
		}

		/// <summary>
		/// Clear runs first, so changing the key drops the entry under the old key, and it also
		/// removes any other resources placed on this control. The entry is added back only while
		/// both key and value are non-null.
		/// </summary>
		private void UpdateDictionary()
		{
			Resources.Clear();

			if ((ResourceKey != null) && (ResourceValue != null))
			{
				Resources[ResourceKey] = ResourceValue;
			}
		}
	}
}
