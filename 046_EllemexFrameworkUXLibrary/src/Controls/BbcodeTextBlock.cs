/*
 * Shows BBCode markup as formatted text: whenever Text changes, the static callback parses it with
 * BbcodeParser and replaces the inlines of a private inner TextBlock. That inner TextBlock's
 * Foreground is bound to this control's Foreground, which follows the "TextBrush" resource.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Ellemex.Framework.UXLibrary.Helper.Bbcode;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.UXLibrary.Controls
{
	[ContentProperty("Text")]
	public partial class BbcodeTextBlock
	{
		public static readonly DependencyProperty
			  TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(BbcodeTextBlock), new PropertyMetadata(TextChanged));
		
		private static readonly DependencyProperty
			TextblockProperty = DependencyProperty.Register("Textblock", typeof(TextBlock), typeof(BbcodeTextBlock), null);

		public BbcodeTextBlock()
		{
			InitializeComponent();
			Textblock = new TextBlock();
			// The binding makes the inner TextBlock track this control's Foreground, so the
			// "TextBrush" resource reference set next, and any later change of that resource,
			// reach the rendered text.
			System.Windows.Data.Binding b = new System.Windows.Data.Binding();
			b.Source = this;
			b.Path = new PropertyPath(ForegroundProperty);
			Textblock.SetBinding(TextBlock.ForegroundProperty, b);
			this.SetResourceReference(ForegroundProperty, "TextBrush");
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

		private TextBlock Textblock
		{
			get
			{
				return (TextBlock)GetValue(TextblockProperty);
			}
			set
			{
				SetValue(TextblockProperty, value);
			}
		}

		private static void TextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			BbcodeTextBlock target = d as BbcodeTextBlock;

			try
			{
				// Parse runs before Clear, so a BbcodeException leaves the previous inlines in
				// place and the error is only logged.
				var inlines = BbcodeParser.Parse(target.Text);
				target.Textblock.Inlines.Clear();
				target.Textblock.Inlines.AddRange(inlines);
			}
			catch (BbcodeException ex)
			{
				Logger.Error(ex);
			}
		}
	}
}
