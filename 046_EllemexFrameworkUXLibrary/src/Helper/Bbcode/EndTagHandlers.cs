/*
 * End-tag handlers over a BbcodeBuffer. SimpleEndTagHandler recognizes and skips closing tags from
 * a fixed list and throws for any other tag. NoEndTagHandler never reports a closing tag, and its
 * Handle does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Ellemex.Framework.UXLibrary.Helper.Bbcode {
	public class SimpleEndTagHandler : EndTagHandler {
		public SimpleEndTagHandler (BbcodeBuffer inputStream,
		 string [] tags) : this (inputStream, (IEnumerable <string>) tags)
		{}
		
		public SimpleEndTagHandler (BbcodeBuffer inputStream,
		 IEnumerable <string> tags) : base (inputStream, tags) {
		}

		public override void Handle (string tag) {
			// All over an empty list is true, so a handler built with no tags rejects every tag.
			if (Tags.All (t =>t != tag)) {
				throw new BbcodeException ("closing tag `" + tag +
				 "' is not supported by end tag handler");
			}

			InputStream.SkipClosingTag (tag);
		}

		public override bool IsClosing () {
			return InputStream.StartsWithClosingTag (Tags);
		}

	}
	
	public class NoEndTagHandler : EndTagHandler {
 		public NoEndTagHandler (BbcodeBuffer inputStream) :
 		 base (inputStream, new string [] { }) {
 		}
 
 		public override void Handle (string tag) {
		}
		
		public override bool IsClosing () {
			return false;
		}
	}
}
