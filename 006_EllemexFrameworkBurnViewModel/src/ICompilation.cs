/*
 * Common settings and queries for content to burn: simulate, verify and finalize flags, supported
 * media types, a burn check for a context, and size and layout figures.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Ellemex.Framework.Burn.ViewModel
{
	public interface ICompilation : INotifyPropertyChanged
	{
		bool ShallSimulate { get; set; }
		bool ShallVerify { get; set; }
		bool ShallFinalize { get; set; }

		HashSet<MediaType> SupportedMediaTypes { get; }

		bool CanBurn(BurnContext context);

		/// <summary>
		/// Figures come back through out parameters; GetTrackLayout reports one track by index.
		/// </summary>
		void GetDiscLayout(out int numSessions, out int numTracks);
		void GetSize(out int usedCapacity);
		void GetTrackLayout(int trackIndex, out int sessionIndex, out int trackStartAddress, out int readableTrackLength, out int overallTrackLength, out TrackType trackType);
	}
}
