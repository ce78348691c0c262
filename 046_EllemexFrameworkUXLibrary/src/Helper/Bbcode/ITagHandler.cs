using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;

namespace Ellemex.Framework.UXLibrary.Helper.Bbcode
{
    /// <summary>
    /// Parses one bbcode tag from the buffer that a factory passed it.
    /// </summary>
    public interface ITagHandler {
		/// <summary>
		/// Determines whether this instance can handle data present in the input stream.
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if this instance can handle; otherwise, <c>false</c>.
		/// </returns>
		bool CanHandle ();

		/// <summary>
		/// Handles the current tag.
		/// </summary>
		Inline Handle ();

		/// <summary>
		/// Determines whether the current tag is a tag closure tag.
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if the current tag is a tag closure tag; otherwise, <c>false</c>.
		/// </returns>
		bool IsClosing ();

		/// <summary>
		/// Returns the list of names of the tags to which the current tag is exclusive.
		/// </summary>
		/// <returns>The list of conflicting tags.</returns>
		IEnumerable<string> ExclusiveTags ();
	}
	/// <summary>
	/// Builds a tag handler bound to one input buffer.
	/// </summary>
	public interface ITagHandlerFactory
	{
		ITagHandler Create (BbcodeBuffer inputStream);
	}
}
