using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace Ellemex.Framework.UXLibrary.Helper {
	/// <summary>
	/// Helper element to merge styles.
	/// </summary>
	[DefaultProperty ("Value")]
	public class StyleMerger : InvisibleHelperElement {
		/// <summary>
		/// Register dependency property for the base-style.
		/// </summary>
		public static readonly DependencyProperty BaseProperty =
		   DependencyProperty.Register ("Base", typeof (Style), typeof (StyleMerger),
		   new PropertyMetadata (new PropertyChangedCallback (UpdateValue)));

		/// <summary>
		/// Register dependency property for the to-merge style.
		/// </summary>
		public static readonly DependencyProperty MergedWithProperty =
		   DependencyProperty.Register ("MergedWith", typeof (Style), typeof (StyleMerger),
		   new PropertyMetadata (new PropertyChangedCallback (UpdateValue)));

		/// <summary>
		/// Register dependency property for the result style.
		/// </summary>
		public static readonly DependencyProperty ValueProperty =
		   DependencyProperty.Register ("Value", typeof (Style), typeof (StyleMerger));

		/// <summary>
		/// Gets or sets the base-style
		/// </summary>
		public Style Base {
			get { return (Style) GetValue (BaseProperty); }
			set { SetValue (BaseProperty, value); }
		}

		/// <summary>
		/// Gets or sets the style to merge with base-style.
		/// </summary>
		public Style MergedWith {
			get { return (Style) GetValue (MergedWithProperty); }
			set { SetValue (MergedWithProperty, value); }
		}

		/// <summary>
		/// Gets or sets the result of merging operation.
		/// </summary>
		public Style Value {
			get { return (Style) GetValue (ValueProperty); }
			set { SetValue (ValueProperty, value); }
		}

		/// <summary>
		/// The event to update the value of the result style.
		/// </summary>
		/// <param name="d">Instance of the StyleMerger which sends the event</param>
		/// <param name="e">Event arguments</param>
		private static void UpdateValue(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			// Both inputs are read afresh, so a change to one property merges with the current
			// value of the other.
			StyleMerger merger = (StyleMerger) d;

			// If one input is null, Value becomes the other input itself rather than a merged
			// copy.
			merger.Value = StyleMergeBackend.MergeStyles (merger.Base, merger.MergedWith);
		}
	}
}
