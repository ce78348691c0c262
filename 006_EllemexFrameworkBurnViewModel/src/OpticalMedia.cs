/*
 * Read-only description of a medium in a drive: capacities, format and session status, disc and
 * media type, copy protection, available speeds, session and track lists, CD-Text and erasability.
 * The speed sets are HashSets, so they hold no duplicates and keep no order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Ellemex.Framework.Burn.ViewModel
{
	public interface OpticalMedia
	{
		DiscCapacity Capacity { get; }
		LogicalCapacity LogicalCapacity { get; }
		LogicalFormatType LogicalFormatType { get; }
		string VolumeLabel { get; }
		SessionStatus SessionStatus { get; }
		DiscType CurrentDiscType { get; }
		MediaType CurrentMediaType { get; }
		CopyProtectionStatus CopyProtection { get; }

		HashSet<long> CurrentReadSpeeds { get; }
		HashSet<float> LogicalReadSpeeds { get; }
		HashSet<long> CurrentWriteSpeeds { get; }
		HashSet<float> LogicalWriteSpeeds { get; }

		DiscLayout DiscLayout { get; }
		Collection<AbstractSession> Sessions { get; }
		Collection<Track> Tracks { get; }

		CDTextInformation CDTextDiscInformation { get; }
		Collection<CDTextInformation> CDTextTrackInformation { get; }

		bool IsEraseable { get; }
	}
}
