/*
 * Renders bbcode markup as formatted text. The wrapped plain source binds its text into a wrapping
 * TextBlock's Tag through Assign, and each Tag change is parsed again into the block's inlines.
 * Text that fails to parse is logged, and the block is left empty. BbcodeImpl otherwise just
 * forwards the auxiliary elements of the wrapped source.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Ellemex.Framework.Toolkit;
using Ellemex.Framework.UXLibrary.Helper.Bbcode;

namespace Ellemex.Framework.UXLibrary
{
	internal class BbcodeImpl : ITextSource
	{
		private static DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty (FrameworkElement.TagProperty, typeof (TextBlock));

		private IPlainTextSource Source;

		private TextBlock textBlock;

		public BbcodeImpl (IPlainTextSource source)
		{
			Source = source;
			textBlock = new TextBlock
			{
				TextWrapping = TextWrapping.Wrap
			};
			// Parse once on load to pick up a Tag set earlier, then follow changes until Unloaded
			// removes the handler.
			textBlock.Loaded += delegate(object b, RoutedEventArgs c)
			{
				OnTbTagChanged (textBlock, new System.EventArgs ());
				dpd.AddValueChanged (textBlock, OnTbTagChanged);
			};
			textBlock.Unloaded += delegate(object b, RoutedEventArgs c)
			{
				dpd.RemoveValueChanged (textBlock, OnTbTagChanged);
			};
			source.Assign (textBlock, FrameworkElement.TagProperty);
		}

		private void OnTbTagChanged (object sender, System.EventArgs args)
		{
			// Clearing first means a null or non-string Tag leaves the block empty.
			textBlock.Inlines.Clear ();
			string text = textBlock.Tag as string;
			if (text != null)
			{
				try
				{
					textBlock.Inlines.AddRange (BbcodeParser.Parse (text));
				}
				catch (BbcodeException exception)
				{
					Logger.Error (new object[]
					{
						"Cannot parse bbcode string",
						exception
					});
					textBlock.Inlines.Clear ();
				}
			}
		}

		public IEnumerable<FrameworkElement> AuxilliaryElements
		{
			get
			{
				return Source.AuxilliaryElements;
			}
		}

		public TextBlock Content
		{
			get
			{
				return textBlock;
			}
		}
	}
    public interface IPlainTextSource : ITextSource
	{
		void Assign (FrameworkElement fe, DependencyProperty dp);
	}
    public interface ITextSource
	{
		TextBlock Content
		{
			get;
		}

		IEnumerable<FrameworkElement> AuxilliaryElements
		{
			get;
		}
	}
}
