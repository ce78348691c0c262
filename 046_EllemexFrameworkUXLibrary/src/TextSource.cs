/*
 * Factory for text sources that wrap a literal string, a binding, a dynamic resource key, a format
 * string with arguments, or BBCode. Each source can write its text into a dependency property of a
 * FrameworkElement. PlainImpl supplies the shared Content property, which builds a wrapping
 * TextBlock and fills its Text through Assign, so subclasses only implement Assign and
 * AuxilliaryElements.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Ellemex.Framework.UXLibrary.Helper.Bbcode;


namespace Ellemex.Framework.UXLibrary
{
	public static class TextSource
	{
		[System.Diagnostics.DebuggerDisplay("(empty)")]
		private class EmptyImpl : PlainImpl
		{
			/// <summary>
			/// Writes an empty string instead of clearing the property, so the target shows nothing
			/// rather than its default value.
			/// </summary>
			public override void Assign(FrameworkElement fe, DependencyProperty dp)
			{
				fe.SetValue(dp, "");
			}

			public override IEnumerable<FrameworkElement> AuxilliaryElements
			{
				get
				{
					yield break;
				}
			}
		}

		/// <summary>
		/// A single shared instance, so every use of Empty refers to the same object.
		/// </summary>
		public static readonly IPlainTextSource Empty = new EmptyImpl();

		public static IPlainTextSource String(string source)
		{
			return new StringImpl(source) as IPlainTextSource;
		}

		public static IPlainTextSource Binding(BindingBase sourceBinding)
		{
			return new BindingImpl(sourceBinding) as IPlainTextSource;
		}


		/// <summary>
		/// Binds by dp.Name as a property path on source, so source must expose a property with
		/// that name.
		/// </summary>
		public static IPlainTextSource Binding(object source, DependencyProperty dp)
		{
			return Binding(new Binding(dp.Name) { Source = source });
		}

		public static IPlainTextSource Binding(object source, string propertyName)
		{
			return Binding(new Binding(propertyName) { Source = source });
		}


		public static IPlainTextSource Compound(IPlainTextSource formatString, object arguments)
		{
			// Converts the arguments object with ObjectParseHelper before passing it to
			// CompoundImpl. The StringCompound and DynamicCompound overloads use its AsString and
			// AsDynamic conversions instead.
			return new CompoundImpl(formatString, ObjectParseHelper.ParseObjectParameter(arguments, null));
		}

		public static IPlainTextSource Compound(IPlainTextSource formatString, Dictionary<string, IPlainTextSource> arguments)
		{
			return new CompoundImpl(formatString, arguments);
		}


		public static IPlainTextSource StringCompound(string formatString, object arguments)
		{
			return StringCompound(String(formatString), arguments);
		}

		public static IPlainTextSource StringCompound(IPlainTextSource formatString, object arguments)
		{
			return new CompoundImpl(formatString, ObjectParseHelper.ParseObjectParameterAsString(arguments));
		}

		public static IPlainTextSource DynamicCompound(string formatString, object arguments)
		{
			// Here the format string is treated as a resource key, not as literal text.
			return DynamicCompound(DynamicResource(formatString), arguments);
		}

		public static IPlainTextSource DynamicCompound(IPlainTextSource formatString, object arguments)
		{
			return new CompoundImpl(formatString, ObjectParseHelper.ParseObjectParameterAsDynamic(arguments));
		}

		public static IPlainTextSource DynamicResource(string sourceID)
		{
			return new DynamicResourceImpl(sourceID);
		}

		public static IPlainTextSource DynamicResource(IPlainTextSource textSource)
		{
			return new DynamicResourceImpl(textSource);
		}

		public static ITextSource Bbcode(string source)
		{
			// A plain string is wrapped with String first, so both overloads reach the same
			// BbcodeImpl constructor.
			return new BbcodeImpl(String(source));
		}

		public static ITextSource Bbcode(IPlainTextSource source)
		{
			return new BbcodeImpl(source);
		}
	}

	public abstract class PlainImpl : IPlainTextSource
	{
		#region ITextSource

		public TextBlock Content
		{
			get
			{
				// Each read of Content creates a new TextBlock, so callers get a separate element
				// every time.
				TextBlock tb = new TextBlock() { TextWrapping = TextWrapping.Wrap };
				Assign(tb, TextBlock.TextProperty);
				return tb;
			}
		}
		#endregion

		#region TextSource

		public abstract void Assign(FrameworkElement fe, DependencyProperty dp);


		public abstract IEnumerable<FrameworkElement> AuxilliaryElements { get; }
		
		#endregion
	}

	[System.Diagnostics.DebuggerDisplay("{Text}")]
	internal class StringImpl : PlainImpl
	{

		public StringImpl(string source)
		{
			Text = source;
		}


		public string Text { get; protected set; }


		public override void Assign(FrameworkElement fe, DependencyProperty dp)
		{
			// Sets the string directly as a value with no binding or resource lookup, so a later
			// change to Text does not reach elements already assigned.
			fe.SetValue(dp, Text);
		}

		public override IEnumerable<FrameworkElement> AuxilliaryElements
		{
			get
			{
				yield break;
			}
		}
	}
}
