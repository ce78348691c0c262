namespace Ellemex.Recode.CommonContracts
{
	/// <summary>
	/// Subtitle extension
	/// </summary>
	public enum SubtitleExtension
	{
		/// <summary>
		/// Unknown
		/// </summary>
		Unknown,

		/// <summary>
		/// Normal
		/// </summary>
		Normal,

		/// <summary>
		/// Big
		/// </summary>
		Big,

		/// <summary>
		/// Children
		/// </summary>
		Children,

		/// <summary>
		/// Closed normal
		/// </summary>
		ClosedNormal,

		/// <summary>
		/// Closed big
		/// </summary>
		ClosedBig,

		/// <summary>
		/// Closed children
		/// </summary>
		ClosedChildren,

        /// <summary>
        /// Forced
        /// </summary>
        Forced,

		/// <summary>
		/// Directors' comment normal
		/// </summary>
		DirectorsCommentNormal,

		/// <summary>
		/// Directors' comment big
		/// </summary>
		DirectorsCommentBig,

		/// <summary>
		/// Directors' comment children
		/// </summary>
		DirectorsCommentChildren
	}

	/// <summary>
	/// Subtitle stream interface
	/// </summary>
	public interface ISubtitleStream : IMediaItem
	{
		/// <summary>
		/// Language
		/// </summary>
		string Language { get; }

        /// <summary>
        /// Two letter lowercase code
        /// </summary>
        string TwoLetterLC { get; }

		/// <summary>
		/// subtitle extension
		/// </summary>
		SubtitleExtension Extension { get; }
	}
}
