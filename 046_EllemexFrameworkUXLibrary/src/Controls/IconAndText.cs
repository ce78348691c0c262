/*
 * Dependency-property holder for a control that pairs an icon with a title and a text. The
 * constructor sets default margins and takes the foreground from the "TextBrush" resource.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace Ellemex.Framework.UXLibrary.Controls
{
	[ContentProperty("Text")]
	public partial class IconAndText
	{
		public static readonly DependencyProperty
			TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(IconAndText)),
			TextMarginProperty = DependencyProperty.Register("TextMargin", typeof(Thickness), typeof(IconAndText)),
			TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(IconAndText)),
			TitleBrushProperty = DependencyProperty.Register("TitleBrush", typeof(Brush), typeof(IconAndText)),
			IconProperty = DependencyProperty.Register("Icon", typeof(ImageSource), typeof(IconAndText)),
			IconMarginProperty = DependencyProperty.Register("IconMargin", typeof(Thickness), typeof(IconAndText));

		public IconAndText()
		{
			InitializeComponent();

			// Defaults are one unit on every side of the icon. The text gets 0 left, 1 top, 3
			// right and 1 bottom, leaving a gap on its right edge. Callers or XAML can override
			// both afterwards.
			IconMargin = new Thickness(1);
			TextMargin = new Thickness(0, 1, 3, 1);
			this.SetResourceReference(ForegroundProperty, "TextBrush");
			// This copies whatever Foreground holds at this moment as a local value. It is not a
			// binding, so later Foreground changes do not reach TitleBrush unless it is set again.
			this.TitleBrush = Foreground;

		}

		public string Text
		{
			get
			{
				return (string)GetValue(TextProperty);
			}
			set
			{
				SetValue(TextProperty, value);
			}
		}

		public Thickness TextMargin
		{
			get
			{
				return (Thickness)GetValue(TextMarginProperty);
			}
			set
			{
				SetValue(TextMarginProperty, value);
			}
		}

		public string Title
		{
			get
			{
				return (string)GetValue(TitleProperty);
			}
			set
			{
				SetValue(TitleProperty, value);
			}
		}

		public Brush TitleBrush
		{
			get
			{
				return (Brush)GetValue(TitleBrushProperty);
			}
			set
			{
				SetValue(TitleBrushProperty, value);
			}
		}

		public ImageSource Icon
		{
			get
			{
				return (ImageSource)GetValue(IconProperty);
			}
			set
			{
				SetValue(IconProperty, value);
			}
		}

		public Thickness IconMargin
		{
			get
			{
				return (Thickness)GetValue(IconMarginProperty);
			}
			set
			{
				SetValue(IconMarginProperty, value);
			}
		}
	}
}
