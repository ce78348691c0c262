/*
 * Parses BBCode input into WPF inline elements. ContentHandler holds the shared input buffer, and
 * NoContentParser yields nothing. MixedContentParser alternates between gathering plain text into
 * Run elements and handing recognized tags to their handlers. It stops when the buffer ends or the
 * end-of-content predicate returns true.
 */
using System;
using System.Collections.Generic;
using System.Windows.Documents;

namespace Ellemex.Framework.UXLibrary.Helper.Bbcode {
	public abstract class ContentHandler {
		protected BbcodeBuffer InputStream {get; private set;}

		protected ContentHandler (BbcodeBuffer inputStream) {
			InputStream = inputStream;
		}

		public abstract IEnumerable <Inline> ParseContent ();

	}

	internal class NoContentParser : ContentHandler {
		public NoContentParser (BbcodeBuffer inputStream) : base (inputStream) {
		}
		public override IEnumerable<Inline> ParseContent () {
			yield break;
		}
	}

	internal class MixedContentParser : ContentHandler {
		private TagHandlers handlers;
		/// <summary>
		/// Marks where this content stops; a null predicate is replaced by one that never ends the
		/// content.
		/// </summary>
		private Func <bool> EndOfContent; 

		public bool strict {get; set;}

		public MixedContentParser (BbcodeBuffer inputStream,
		 TagHandlers handlers, Func <bool> EndOfContent) : base (inputStream) {
			//set default lenient mode 
			strict = false;
			this.handlers = handlers;
			this.EndOfContent = EndOfContent ?? (() => false);
		}

		public MixedContentParser (BbcodeBuffer inputStream,
		 TagHandlers handlers) : this (inputStream, handlers, null) {
		}

		public MixedContentParser (BbcodeBuffer inputStream)
		 : this (inputStream, null) {
		 }

		public void Init (Func <bool> endOfContent) {
			EndOfContent = endOfContent ?? (() => false);
		}
		
		bool EndOfStream () {
			return InputStream.Eos() || EndOfContent ();
		}
		
		/// <summary>
		/// Gathers text up to the next tag that a handler recognizes, or up to the end, in which
		/// case nextHandler stays null. An unrecognized opening tag is appended as raw text unless
		/// strict is set. An unexpected closing tag always throws.
		/// </summary>
		string SnapOffText (TagHandlers taghandlers,
		 out ITagHandler nextHandler) {
			nextHandler = null;
			
			var sb = new System.Text.StringBuilder ();
			
			while (true) {
				sb.Append (InputStream.SnapOffTillTagStart ());

				if (EndOfStream()) {
					break;
				}

				nextHandler = taghandlers.FindHandler ();

				if (nextHandler != null) {
					break;
				}
				
				bool isClosing = taghandlers.IsClosingTag ();
				string t = InputStream.SnapOffTagTextRaw ();
				
				if (isClosing) {
					throw new BbcodeException ("Unexpected closing tag: " + t);
				}
				if (strict) {
					throw new BbcodeException ("Unrecognized tag: " + t);
				}
				sb.Append (t);
			}

			return sb.ToString ();
		}
		
		public override IEnumerable <Inline> ParseContent () {
			while (!EndOfStream ()) {
				ITagHandler handler;
				// With no handlers given, default handlers are fetched again on every pass. Empty
				// text yields no Run, so a tag at the very start produces only the handler's
				// inline.
				var text = SnapOffText (handlers ?? TagHandlers.GetDefaultHandlers (InputStream), out handler);
				if (text != "") {
					yield return new Run (text);
				}
				if (handler != null) {
					yield return handler.Handle ();
				}
			}
		}
	};
}
