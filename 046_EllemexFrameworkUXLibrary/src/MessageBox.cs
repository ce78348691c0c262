/*
 * Builds and shows a modal MessageBoxDlg from a set of options; the static shortcuts wrap strings
 * in text sources. Show works out which predefined buttons to offer and which one is the default.
 * When a never-show-again setting suppresses the box, Show may return without showing anything.
 * Otherwise it fills the content area in this order: text content, its auxiliary elements, custom
 * content, then the title's auxiliary elements. The chosen result is written back to the
 * never-show-again object, so a later suppressed call can return it.
 */
using System.Windows.Controls.Primitives;
using System.Windows;
using System;
using System.Windows.Media;
using System.Linq;

namespace Ellemex.Framework.UXLibrary
{
	public class MessageBox
	{
		#region fields

		/// <summary>
		/// Owner defaults to the application's main window when an Application exists; otherwise it
		/// stays null.
		/// </summary>
		public MessageBox()
		{
			var app = Application.Current;
			if (app != null)
				Owner = app.MainWindow;
		}

		public MessageBox(ITextSource content, IPlainTextSource title)
			: this()
		{
			Content = content;
			Title = title;
		}

		public MessageBox(string content, string title)
			: this()
		{
			Content = TextSource.String(content);
			Title = TextSource.String(title);
		}

		/// <summary>
		/// The text displayed in the message box.
		/// </summary>
		public ITextSource Content { get; set; }

		/// <summary>
		/// The custom content displayed in the message box.
		/// </summary>
		public UIElement CustomContent { get; set; }

		/// <summary>
		/// The icon displayed in the message box.
		/// </summary>
		public ImageSource Icon { get; set; }

		/// <summary>
		/// The title of the message box.
		/// </summary>
		public IPlainTextSource Title { get; set; }

		/// <summary>
		/// Gets/Sets the parent window.
		/// </summary>
		public Window Owner { get; set; }

		#region Buttons
		public ButtonBase[] UserButtons { get; set; }
		public Dialogs.PredefinedButtonId[] Buttons { get; set; }
		public Dialogs.PredefinedButtonId? DefaultButton { get; set; }
		#endregion

		#region hints
		public object HintText { get; set; }
		#endregion

		public Dialogs.INeverShowThisAgain NeverShowThisAgain { get; set; }
		#endregion

		public static Dialogs.PredefinedButtonId Show(ITextSource content, IPlainTextSource title, Window owner)
		{
			MessageBox mb = new MessageBox { Content = content, Title = title, Owner = owner };
			return mb.Show();
		}

		public static Dialogs.PredefinedButtonId Show(ITextSource content, IPlainTextSource title)
		{
			MessageBox mb = new MessageBox { Content = content, Title = title };
			return mb.Show();
		}

		public static Dialogs.PredefinedButtonId Show(string content, string title, Window owner)
		{
			MessageBox mb = new MessageBox { Content = TextSource.String(content), Title = TextSource.String(title), Owner = owner };
			return mb.Show();
		}

		public static Dialogs.PredefinedButtonId Show(string content, string title)
		{
			MessageBox mb = new MessageBox { Content = TextSource.String(content), Title = TextSource.String(title) };
			return mb.Show();
		}

		/// <summary>
		/// Shows the message box.
		/// </summary>
		public Dialogs.PredefinedButtonId Show()
		{
			// Explicit Buttons take priority. With neither Buttons nor UserButtons, the OK set is
			// used; with only UserButtons, there is no predefined set.
			var buttons = Buttons ?? (UserButtons == null 
				? Dialogs.UseButtons.Ok : null);
			// The default comes from DefaultButton, otherwise from the first predefined button,
			// otherwise from the first user button whose Tag holds a PredefinedButtonId.
			var defaultPredefinedButton = DefaultButton;
			if (defaultPredefinedButton == null && buttons != null)
			{ defaultPredefinedButton = buttons.FirstOrDefault(); }
			if (defaultPredefinedButton == null && UserButtons != null)
			{
				foreach (var ub in UserButtons)
				{
					if (ub.Tag is Dialogs.PredefinedButtonId)
					{
						defaultPredefinedButton = (Dialogs.PredefinedButtonId)ub.Tag;
						break;
					}
				}
			}

			// Suppression needs a default to fall back on: it returns the stored Choice, or the
			// default if no choice was recorded. When no default can be resolved, the dialog is
			// shown even while suppressed.
			if (NeverShowThisAgain != null && NeverShowThisAgain.SuppressShow
				&& defaultPredefinedButton != null)
			{ return NeverShowThisAgain.Choice ?? defaultPredefinedButton.Value; }

			Dialogs.MessageBoxDlg mb = new Dialogs.MessageBoxDlg
			{
				MessageIcon = Icon,
				Owner = Owner,
				IsCloseButtonHidden = false,
				DefaultPredefinedButton = defaultPredefinedButton,
				PredefinedButtons = buttons,
				HintText = HintText,
			};

			if (UserButtons != null)
			{
				foreach (ButtonBase ub in UserButtons)
				{ mb.Buttons.Add(ub); }
			}

			if (Content != null)
			{
				// Content is inserted at index 0, ahead of anything the container already holds.
				mb.ContentContainer.Children.Insert(0, Content.Content);
				foreach (var aux in Content.AuxilliaryElements)
				{ mb.ContentContainer.Children.Add(aux); }
			}

			if (CustomContent != null)
			{ mb.ContentContainer.Children.Add(CustomContent); }

			if (NeverShowThisAgain != null)
			{
				mb.NeverShowMeAgain.Visibility = Visibility.Visible;
				// The checkbox writes straight into SuppressShow through this binding.
				mb.NeverShowMeAgain.SetBinding(ToggleButton.IsCheckedProperty, new System.Windows.Data.Binding("SuppressShow") { Source = NeverShowThisAgain });
			}

			if (Title != null)
			{
				// The title source sets the dialog window's Title itself, and any auxiliary
				// elements it brings are added to the content area after the body.
				Title.Assign(mb, Window.TitleProperty);
				foreach (var aux in Title.AuxilliaryElements)
				{ mb.ContentContainer.Children.Add(aux); }
			}
			mb.ShowDialog();

			// The result is stored so that a later suppressed call returns this choice.
			if (NeverShowThisAgain != null)
			{ NeverShowThisAgain.Choice = mb.Result; }
			return mb.Result;
		}
	}
}
