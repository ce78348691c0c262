using System;
using System.Collections.Generic;
using System.Linq;

namespace Ellemex.Framework.UXLibrary.Helper.Bbcode
{
	/// <summary>
	/// Consumes a tag-markup string from the front, one piece at a time. Every Skip and SnapOff
	/// call removes what it matched, so the calls must follow the order of the markup, and nothing
	/// is ever put back.
	/// </summary>
	public class BbcodeBuffer
	{
		private const string
			tagPrefix				= "[",
			tagPostfix				= "]",
			tagClosingInfix			= "/";

		// Just move buffer
		private string UnparsedBuffer;

		/// <summary>
		/// Buffer constructor
		/// </summary>
		/// <param name="wholeBuffer">Buffer</param>
		public BbcodeBuffer(string wholeBuffer)
		{
			this.UnparsedBuffer = wholeBuffer;
		}

		/// <summary>
		/// Is buffer end
		/// </summary>
		/// <returns>True if buffer is empty</returns>
		public bool Eos()
		{ return this.UnparsedBuffer.Length == 0; }

		/// <summary>
		/// Is buffer starst with this tag
		/// </summary>
		/// <param name="tag">tag for check</param>
		/// <returns>is start</returns>
		public bool StartsWithTag(string tag)
		{
			// A tag counts as started only when its name is followed by "]", "/]", a space or a
			// tab. So "[b" does not match the start of "[bold]".
			string tagClosable = tagPrefix + tag;
			return this.UnparsedBuffer.StartsWith(tagClosable + tagPostfix, StringComparison.Ordinal)
				|| this.UnparsedBuffer.StartsWith(tagClosable + tagClosingInfix + tagPostfix, StringComparison.Ordinal)
				|| this.UnparsedBuffer.StartsWith(tagClosable + ' ', StringComparison.Ordinal)
				|| this.UnparsedBuffer.StartsWith(tagClosable + '\t', StringComparison.Ordinal);
		}

		/// <summary>
		/// Buffer one of this tags
		/// </summary>
		/// <param name="tags">tags for check</param>
		/// <returns>Is buffer start with one of this tags</returns>
		public bool StartsWithTag(IEnumerable<string> tags)
		{ return tags.Any(t => StartsWithTag(t)); }

		/// <summary>
		/// Buffer one of this closing tags
		/// </summary>
		/// <param name="tag">Closing tag</param>
		/// <returns>Is buffer start with closing tag</returns>
		public bool StartsWithClosingTag(string tag)
		{ return this.UnparsedBuffer.StartsWith(tagPrefix + tagClosingInfix + tag + tagPostfix, StringComparison.Ordinal); }

		/// <summary>
		/// Buffer one of this closing tags
		/// </summary>
		/// <param name="tags">List of closng tags</param>
		/// <returns>Is buffer start closing tag</returns>
		public bool StartsWithClosingTag(IEnumerable<string> tags)
		{ return tags.Any(t => StartsWithClosingTag(t)); }

		/// <summary>
		/// Skip tag
		/// </summary>
		/// <param name="tag">tag for skip</param>
		public void SkipTag(string tag)
		{
			string tagClosable = tagPrefix + tag + tagPostfix;
			string tagSelfClosable = tagPrefix + tag + tagClosingInfix + tagPostfix;

			bool isClosable = this.UnparsedBuffer.StartsWith(tagClosable, StringComparison.Ordinal);
			bool isSelfClosable = this.UnparsedBuffer.StartsWith(tagSelfClosable, StringComparison.Ordinal);

			if (!isClosable && !isSelfClosable)
			{ throw new BbcodeException(tagClosable + " expected"); }

			// When both checks could hold, the plain "[tag]" form wins, since it is tested first.
			this.UnparsedBuffer = this.UnparsedBuffer.Remove(0, (isClosable ? tagClosable : tagSelfClosable).Length);
		}

		/// <summary>
		/// Skip tag name and spaces after;
		/// </summary>
		/// <param name="tag">tag</param>
		public void SkipTagName(string tag)
		{
			if (!this.StartsWithTag(tag))
			{ throw new BbcodeException(tag + " expected"); }
			// This removes only "[" and the name. Attributes and the closing "]" stay in the
			// buffer for SnapOffTillTagPostfix and SkipTagPostfix.
			this.UnparsedBuffer = this.UnparsedBuffer.Remove(0, tagPrefix.Length + tag.Length);
			this.UnparsedBuffer = this.UnparsedBuffer.TrimStart(' ', '\t');
		}

		/// <summary>
		/// Skip tag name
		/// </summary>
		/// <param name="tags">tags</param>
		/// <returns>skipped tag</returns>
		public string SkipTagName(IEnumerable<string> tags)
		{
			string firstTag = tags.FirstOrDefault(t => StartsWithTag(t));
			if (firstTag == null)
			{ throw new BbcodeException("one of tags " + string.Join(", ", tags.ToArray()) + " expected"); }
			SkipTagName(firstTag);
			return firstTag;
		}

		/// <summary>
		/// Get tag attributes
		/// </summary>
		/// <returns></returns>
		public string SnapOffTillTagPostfix()
		{
			// With no "]" the whole rest is returned and the buffer ends up empty. A "/" just
			// before "]" stays in the buffer for SkipTagPostfix.
			int headIndex = this.UnparsedBuffer.IndexOf(tagPostfix, StringComparison.Ordinal);
			int taillIndex = headIndex == -1 ? this.UnparsedBuffer.Length : headIndex;
			string beg = this.UnparsedBuffer.Substring(0, taillIndex);
			this.UnparsedBuffer = this.UnparsedBuffer.Remove(0, taillIndex);
			return beg;
		}

		/// <summary>
		/// Skip ']' or "/]"
		/// </summary>
		public void SkipTagPostfix()
		{
			// "/]" is tested before "]", so a self-closing end is removed as a whole.
			if (this.UnparsedBuffer.StartsWith(tagClosingInfix + tagPostfix, StringComparison.Ordinal))
			{
				this.UnparsedBuffer = this.UnparsedBuffer.Remove(0, tagClosingInfix.Length + tagPostfix.Length);
				return;
			}

			if (this.UnparsedBuffer.StartsWith(tagPostfix, StringComparison.Ordinal))
			{
				this.UnparsedBuffer = this.UnparsedBuffer.Remove(0, tagPostfix.Length);
				return;
			}

			throw new BbcodeException(tagPostfix + " expected");
		}

		public void SkipClosingTag(string tag)
		{
			string buf = tagPrefix + tagClosingInfix + tag + tagPostfix;
			if (!this.UnparsedBuffer.StartsWith(buf, StringComparison.Ordinal))
			{ throw new BbcodeException(buf + " expected"); }

			this.UnparsedBuffer = this.UnparsedBuffer.Remove(0, buf.Length);
		}

		/// <summary>
		/// Snap off everything till the [Tag][/Tag] tag-opening symbol
		/// </summary>
		/// <returns>Snapped of part</returns>
		public string SnapOffTillTagStart()
		{
			// On "abc[b]" this returns "abc" and leaves "[b]". When the buffer starts with "[", it
			// returns an empty string and removes nothing.
			int index = this.UnparsedBuffer.IndexOf(tagPrefix, StringComparison.Ordinal);
			string result;

			// if there are no open bullets, than all the buffer is non-correct bbcode
			if (index == -1)
			{
				result = this.UnparsedBuffer;
				this.UnparsedBuffer = "";
				return result;
			}
			result = this.UnparsedBuffer.Substring(0, index);
			this.UnparsedBuffer = this.UnparsedBuffer.Remove(0, index);
			return result;
		}

		/// <summary>
		/// Snap of everything till the first open or closed bullet
		/// </summary>
		/// <param name="includePostfix">include postfix in head, or not</param>
		/// <returns>Snapped of string</returns>
		private string SnapOffRaw(bool includePostfix)
		{
			// The search starts after the first character, so a leading "[" is not found as the
			// next opening.
			int nextOpeningTagIdx = this.UnparsedBuffer.IndexOf(tagPrefix, tagPrefix.Length, StringComparison.Ordinal);
			int nextClosingTagIdx = this.UnparsedBuffer.IndexOf(tagPostfix, tagPrefix.Length, StringComparison.Ordinal);
			string head;

			// if there are no open bullets, than all the buffer is non-correct bbcode
			if (nextOpeningTagIdx == -1 && nextClosingTagIdx == -1)
			{
				head = this.UnparsedBuffer;
				this.UnparsedBuffer = "";
			}
			else
			{
				int startIndex = nextClosingTagIdx;
				if (includePostfix)
				{ startIndex += tagPostfix.Length; }
				// The cut goes at whichever of "[" or "]" comes first. A "]" is kept in the head
				// only when includePostfix is true. For example, "[b]x" with includePostfix gives
				// "[b]".
				if (nextClosingTagIdx == -1 || (nextOpeningTagIdx != -1 && nextOpeningTagIdx < nextClosingTagIdx))
				{ startIndex = nextOpeningTagIdx; }
				head = this.UnparsedBuffer.Substring(0, startIndex);
				this.UnparsedBuffer = this.UnparsedBuffer.Remove(0, startIndex);
			}
			return head;
		}

		/// <summary>
		/// Snap of tag attribute part can be placed between [Tag] and [/Tag]
		/// </summary>
		/// <returns>snapped of part with all attributes</returns>
		public string SnapOffTagTextRaw()
		{
			if (!this.UnparsedBuffer.StartsWith(tagPrefix, StringComparison.Ordinal))
			{
				throw new BbcodeException("tag expected");
			}

			return SnapOffRaw(true);
		}
	}
}
