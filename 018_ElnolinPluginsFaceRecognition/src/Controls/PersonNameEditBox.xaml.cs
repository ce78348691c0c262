/*
 * Shows a person's name as text and swaps in an auto-complete text box to edit it. IsEditingName
 * is the single switch: its change callback lazily creates the text box, binds it two-way so the
 * box can end editing itself, and on exit copies the edited text into DisplayText. Editing starts
 * with F2 on the focusable ancestor found at load, or with a left click when such an ancestor
 * exists. It ends on text confirmation, on Escape (which discards edits), or on unload. A positive
 * EditBoxWidth widens the control while editing, and the earlier width is restored afterwards.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

using EvdaZa.Extensions;

namespace Elnolin.Plugins.FaceRecognition.Controls
{
	/// <summary>
	/// Interaction logic for PersonNameEditBox.xaml
	/// </summary>
	public partial class PersonNameEditBox : UserControl
	{
		[DllImport("user32.dll")]
		internal extern static int GetDoubleClickTime();

		public static readonly DependencyProperty DisplayTextProperty =
			DependencyProperty.Register("DisplayText", typeof(string), typeof(PersonNameEditBox));

		/// <summary>
		/// Two-way by default, so an outside binding sees editing start and stop, and the text
		/// box's own two-way binding can end it.
		/// </summary>
		public static readonly DependencyProperty IsEditingNameProperty =
			DependencyProperty.Register("IsEditingName", typeof(bool), typeof(PersonNameEditBox),
			new FrameworkPropertyMetadata(false,
				FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
				IsEditingName_Changed));

		/// <summary>
		/// Set on Loaded and cleared on Unloaded; stays null if no focusable ancestor is found,
		/// which turns off both keyboard and click editing.
		/// </summary>
		private FrameworkElement focusableParent;
		/// <summary>
		/// Created on the first edit and reused afterwards.
		/// </summary>
		private AutoCompleteTextBox textBox;
		/// <summary>
		/// Width before EditBoxWidth widened the control, rounded up; null when there is nothing to
		/// restore.
		/// </summary>
		private double? oldSelfActualWidth;

		public PersonNameEditBox()
		{
			InitializeComponent();
		}

		public string DisplayText
		{
			get
			{
				return (string)this.GetValue(DisplayTextProperty);
			}
			set
			{
				this.SetValue(DisplayTextProperty, value);
			}
		}

		public bool IsEditingName
		{
			get
			{
				return (bool)this.GetValue(IsEditingNameProperty);
			}
			set
			{
				this.SetValue(IsEditingNameProperty, value);
			}
		}

		private static void IsEditingName_Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			// The values are boxed bools, so Equals compares values and only real transitions
			// reach the instance handler.
			if (!e.NewValue.Equals(e.OldValue))
			{
				((PersonNameEditBox)sender).IsEditingName_Changed((bool)e.NewValue);
			}
		}

		/// <summary>
		/// Identifies the EditBoxWidth dependency property.
		/// </summary>
		public static readonly DependencyProperty EditBoxWidthProperty =
				DependencyProperty.RegisterAttached("EditBoxWidth", typeof(double), typeof(PersonNameEditBox));

		/// <summary>
		/// Gets the value of the EditBoxWidth property.
		/// </summary>
		/// <param name="target">A DependencyObject to get the property value from.</param>
		/// <returns>The EditBoxWidth property value.</returns>
		public static double GetEditBoxWidth(DependencyObject target)
		{
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}
			return (double)target.GetValue(EditBoxWidthProperty);
		}

		/// <summary>
		/// Sets the value of the EditBoxWidth property.
		/// </summary>
		/// <param name="target">A DependencyObject to set the EditBoxWidth property on.</param>
		/// <param name="value">The value to set.</param>
		public static void SetEditBoxWidth(DependencyObject target, double value)
		{
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}
			target.SetValue(EditBoxWidthProperty, value);
		}

		void self_Loaded(object sender, RoutedEventArgs e)
		{
			// Key handling hangs off the ancestor, so F2 works while that ancestor has focus.
			focusableParent = this.TryFindAncestor<FrameworkElement>(item => item.Focusable);
			if (focusableParent != null)
			{
				focusableParent.KeyDown += focusableParent_KeyDown;
			}
		}

		void self_Unloaded(object sender, RoutedEventArgs e)
		{
			if (focusableParent != null)
			{
				// Detaching prevents the ancestor from raising events on an unloaded control.
				focusableParent.KeyDown -= focusableParent_KeyDown;
				focusableParent = null;
			}

			// Goes through the change callback, so any edit in progress is committed to
			// DisplayText.
			IsEditingName = false;
		}

		void focusableParent_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.F2)
			{
				IsEditingName = true;
				e.Handled = true;
			}
			else if (e.Key == Key.Escape && IsEditingName)
			{
				// Escape resets the box to DisplayText before ending the edit, so the commit in
				// the change handler writes the old text back and the typed changes are dropped.
				textBox.Visibility = Visibility.Collapsed;
				textBlock.Visibility = Visibility.Visible;
				if (textBox != null)
				{
					textBox.Text = this.DisplayText;
				}
				IsEditingName = false;
				e.Handled = true;
			}
		}

		void textBox_TextConfirmed(object sender, TextConfirmedEventArgs e)
		{
			IsEditingName = false;
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			if (focusableParent != null)
			{
				// A left click starts editing only when a focusable ancestor was found on load.
				this.IsEditingName = true;
			}
			base.OnMouseLeftButtonDown(e);

		}

		protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
		{
			if (IsEditingName)
			{
				// mark as handled to prevent double-click signals to parent container, if text selection
				// has been done. parent container would change selection / edit mode.
				e.Handled = true;
			}
			base.OnMouseDoubleClick(e);
		}

		private void IsEditingName_Changed(bool newValue)
		{
			if (newValue)
			{
				if (textBox == null)
				{
					textBox = new AutoCompleteTextBox()
					{
						HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
						VerticalAlignment = System.Windows.VerticalAlignment.Center,
						Width = this.ActualWidth
					};
					textBox.inputTextBox.BorderThickness = new Thickness(0d);
					root.Children.Add(textBox);
					// Keeps the text box as wide as the control.
					BindingOperations.SetBinding(textBox,
						FrameworkElement.WidthProperty,
						new Binding("ActualWidth")
						{
							Source = this,
							Mode = BindingMode.OneWay,
						});

					BindingOperations.SetBinding(textBox,
						AutoCompleteTextBox.IsEditingProperty,
						new Binding("IsEditingName")
						{
							Source = this,
							Mode = BindingMode.TwoWay
						});
				}

				// Subscribed per edit session and removed again when editing ends.
				textBox.TextConfirmed += new EventHandler<TextConfirmedEventArgs>(textBox_TextConfirmed);
				try
				{
					var width = GetEditBoxWidth(this);
					if (width <= 0)
					{
						oldSelfActualWidth = null;
					}
					else
					{
						// For example, an ActualWidth of 87.3 is stored as 88, and the control
						// then takes the EditBoxWidth value.
						oldSelfActualWidth = (double)Math.Ceiling(this.ActualWidth);
						this.Width = width;
					}
				}
				catch (InvalidOperationException)
				{
					oldSelfActualWidth = null;
				}

				textBox.Text = this.DisplayText;
				textBox.Visibility = Visibility.Visible;
				textBlock.Visibility = Visibility.Collapsed;
				// Queued rather than called directly, so focus is requested after this callback
				// returns and the box has been made visible.
				this.Dispatcher.BeginInvoke(new Action(() =>
				{
					textBox.Focus();
				}));
			}
			else
			{
				if (focusableParent != null)
				{
					// Hands focus back to the ancestor so that F2 reaches its KeyDown handler
					// again.
					focusableParent.Focus();
				}

				if (textBox != null)
				{
					var oldDisplayText = this.DisplayText;
					this.DisplayText = textBox.Text;
					// When the text has changed, no old width is restored and the Width set for
					// editing stays in place.
					if (this.DisplayText != oldDisplayText)
					{
						// fixed width needed if editbox is smaller then the full editing text
						// has to be reset if there is something new to be displayed
						oldSelfActualWidth = null;
					}
					textBox.Visibility = Visibility.Collapsed;
					textBlock.Visibility = Visibility.Visible;
					textBox.TextConfirmed -= new EventHandler<TextConfirmedEventArgs>(textBox_TextConfirmed);
					if (oldSelfActualWidth.HasValue)
					{
						// Capped at MaxWidth; for example, a stored 120 with MaxWidth 100 gives
						// 100.
						this.Width = Math.Min(oldSelfActualWidth.Value, this.MaxWidth);
						oldSelfActualWidth = null;
					}
				}
			}
		}
	}
}
