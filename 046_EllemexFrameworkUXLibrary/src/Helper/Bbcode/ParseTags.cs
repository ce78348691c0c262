/*
 * Tag handlers for the BBCode parser: each names the tag aliases it answers to and builds the WPF
 * Inline for that tag. StartTagWithArgumentsHandler adds name=value arguments declared in the
 * constructor. The link classes build a Hyperlink whose click is routed to OnRequestNavigate.
 * HrefStartHandler supplies the target from its obligatory HREF argument. Argument values are
 * stored in ReadParameters and read through GetArg only when needed, so a link's address is
 * checked when it is clicked, not when the tag is parsed.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Ellemex.Framework.UXLibrary.Helper.Bbcode
{
	public abstract class StartTagWithArgumentsHandler : StartTagHandler
	{
		/// <summary>
		/// Keys are upper-cased invariant argument names. A null value means the argument was
		/// declared but not given in the tag.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, string> arguments = new System.Collections.Generic.Dictionary<string, string>();
		
		protected StartTagWithArgumentsHandler(BbcodeBuffer inputStream, string[] tags, params string[] argnames)
			: base(inputStream, tags)
		{
			foreach (string argname in argnames)
			{
				// Upper-casing here, in GetArg and in ReadParameters makes argument names
				// case-insensitive, so "href" and "Href" are the same name and count as
				// duplicates.
				string key = argname.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
				if (arguments.ContainsKey(key))
				{
					// add the key only once
					throw new BbcodeException("Argument already defined: " + argname);
				}
				
				arguments[key] = null;
			}
		}

		/// <summary>
		/// Throws BbcodeException for a name that was never declared, and for an obligatory one
		/// left null. A missing optional argument returns null.
		/// </summary>
		protected string GetArg(string argName, bool obligatory)
		{
			string key = argName.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
			if (!arguments.ContainsKey(key))
			{
				throw new BbcodeException("Unknown key requested: " + argName);
			}
			
			string t = arguments[key];

			if (obligatory && (t == null))
			{
				throw new BbcodeException("Obligatory key not set: " + argName);
			}

			return t;
		}
		
		protected override void ReadParameters()
		{
			string raw = InputStream.SnapOffTillTagPostfix();

			char[] argstringseps = { ' ', '\t', '\n', '\v', '\r' };
			char[] argnamevalueseps = { '=' };
			
			// Arguments are separated by whitespace only, so a value cannot contain spaces: "a=b
			// c" yields a piece "c", which has no '=' and throws.
			string[] arg_valPairs = raw.Split(argstringseps, StringSplitOptions.RemoveEmptyEntries);

			int indexOfSeparater;
			string name, value;

			foreach (string arg_valPair in arg_valPairs)
			{
				// Only the first '=' splits, so "a=b=c" gives name A and value "b=c". The value is
				// kept as written, including any quotes.
				indexOfSeparater = arg_valPair.IndexOfAny(argnamevalueseps);
				if (indexOfSeparater == -1)
				{
					throw new BbcodeException("Cannot parse argument: " + arg_valPair);
				}
				
				name = arg_valPair.Remove(indexOfSeparater).Trim().ToUpper(System.Globalization.CultureInfo.InvariantCulture);
				if (!arguments.ContainsKey(name))
				{
					throw new BbcodeException("Unknown parameter name: " + name);
				}
				value = arg_valPair.Substring(indexOfSeparater + 1).Trim();
				
				// A repeated argument overwrites the earlier value, so the last one wins.
				arguments[name] = value;
			}
		}
	}	


	/// <summary>
	/// Every listed tag name maps to the same inline. The three simple handlers differ only in
	/// their aliases and the Inline type they return.
	/// </summary>
	public class LinebreakStartHandler : SimpleStartTagHandler
	{
		public LinebreakStartHandler(BbcodeBuffer inputStream)
			: base(inputStream, new string[] { "LINEBREAK", "BREAK", "BR" })
		{ }

		protected override Inline CreateInline()
		{
			return new LineBreak();
		}
	}

	public class BoldStartHandler : SimpleStartTagHandler
	{
		public BoldStartHandler(BbcodeBuffer inputStream)
			: base(inputStream, new string[] { "B", "BOLD", "STRONG" })
		{ }

		protected override Inline CreateInline()
		{
			return new Bold();
		}
	}

	public class ItalicStartHandler : SimpleStartTagHandler
	{
		public ItalicStartHandler(BbcodeBuffer inputStream)
			: base(inputStream, new string[] { "EMPHASIS", "I", "ITALIC", "ITALICS" })
		{ }

		protected override Inline CreateInline()
		{
			return new Italic();
		}
	}
	
	public abstract class AbstractLinkStartHandler : StartTagWithArgumentsHandler
	{
		protected abstract void OnRequestNavigate();

		protected AbstractLinkStartHandler(BbcodeBuffer inputStream, string[] tags, params string[] argnames)
			: base(inputStream, tags, argnames)
		{
		}

		/// <summary>
		/// A NavigateUri is assigned so the Hyperlink raises RequestNavigate on click. The handler
		/// marks the event handled so it is not routed further and leaves the action to
		/// OnRequestNavigate.
		/// </summary>
		protected override Inline CreateInline()
		{
			var link = new Hyperlink();
			link.NavigateUri = new Uri("http://www.vendor.example");
			link.RequestNavigate += (s, e) =>
			{
				OnRequestNavigate();
				e.Handled = true;
			};
			return link;
		}
	}

	public abstract class HttpLinkStartHandler : AbstractLinkStartHandler
	{
		protected abstract string Href { get; }

		protected HttpLinkStartHandler(BbcodeBuffer inputStream, string[] tags, params string[] argnames)
			: base(inputStream, tags, argnames)
		{
		}
		
		/// <summary>
		/// Does nothing when Href throws a BbcodeException, for example when the obligatory
		/// argument is missing. It also does nothing when the value is not an absolute http or
		/// https URI, so a scheme-less or ftp address never starts a process.
		/// </summary>
		protected override void OnRequestNavigate()
		{
			Uri uri;
			string href;
			try
			{
				href = this.Href;
			}
			catch (BbcodeException)
			{
				return;
			}
			if (!Uri.TryCreate(href, UriKind.Absolute, out uri)
				|| ((uri.Scheme != Uri.UriSchemeHttp) && (uri.Scheme != Uri.UriSchemeHttps)))
			{
				return;
			}

			// AbsoluteUri is the canonical form of the parsed URI, so the text handed to
			// Process.Start is what passed the scheme check.
			var link = uri.AbsoluteUri;
			// Process.Start runs on a background thread so the click handler returns at once. The
			// two caught exception types are swallowed, so a link that fails to open simply does
			// nothing.
			new System.Threading.Thread(() =>
			{
				try
				{
					System.Diagnostics.Process.Start(link);
				}
				catch (System.ComponentModel.Win32Exception) // this exception is thrown, when Process.Start is called with an invalid URL: ask microsoft!
				{
				}
				catch (System.IO.FileNotFoundException)
				{
				}
			}) { IsBackground = true }.Start(); // 'IsBackround = true' will not block the close of the process. You cannot close a program that holds a foreground thread, or the visible effect is an application that sits doing nothing consuming CPU in Task Manager.
		}
	}
	

	/// <summary>
	/// The tag name and its single obligatory argument are both HREF.
	/// </summary>
	internal class HrefStartHandler : HttpLinkStartHandler
	{
		public HrefStartHandler(BbcodeBuffer inputStream)
			: base(inputStream, new string[] { "HREF" }, "HREF")
		{ }

		protected override string Href
		{
			get
			{
				return GetArg("HREF", obligatory: true);
			}
		}
	}
}
