/*
 * Builds a tree of timeline items from a timeline transcoder and pushes an encoder profile onto
 * it. Create collects the master job's linked jobs into a timeline builder, creates the transcoder
 * by its type id and attaches the builder. The private constructor then mirrors the transcoder's
 * configurator tree as PttTimelineItem nodes. Only after that does it apply the master job's
 * default encoder profile, so the children exist when the profile is set.
 */
#region using

using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Encoding.PTT;
using Ellemex.Recode.ViewModels;
using NMTTranscoderLib;
using Ellemex.Recode.Helper.JobProcessing;
#endregion

namespace Ellemex.Recode.Encoding.PTT.MediaSource
{
	internal class PttTimelineItem : PttItem
	{
		public PttTimelineItem(INMTranscoderItemConfigurator _configurator,
							   PttItem parent, PttItem previous, string uniqueId) :
			base(_configurator, parent, previous)
		{
			UniqueId = uniqueId;
		}

		/// <summary>
		/// Applies the profile only to this item's direct children, not to deeper descendants; a
		/// null encoder or a null Profile leaves every child unchanged.
		/// </summary>
		public void SetEncoderProfile(PttEncoder encoder)
		{
			if (encoder != null)
			{
				foreach (PttItem child in this.ImmediateChildren())
				{
					if (encoder.Profile != null)
						child.SetProfile(encoder.Profile);
				}
			}
		}
	}

	internal class PttTimelineMediaSource : PttTimelineItem
	{
		#region Construction and destruction

		public INMTranscoder Transcoder { get; private set; }
		public IEncoder Encoder { get; private set; }

		public static PttTimelineMediaSource Create(MediaContentJobVM masterVideoJob)
		{
			var timelineBuilder = new FileTranscodingTimelineBuilder();
			// With a null job no linked jobs are read and the builder is attached without any
			// media sources.
			if (masterVideoJob != null)
			{
				foreach (var job in masterVideoJob.GetLinkedJobs(true))
				{
					timelineBuilder.AddMediaSource(job as MediaContentJobVM);
				}
			}
			NMTranscoderManager manager = new NMTranscoderManager();
			const string typeId = "NMT.TranscoderId.Timeline..{1DEEF8A5-F0C0-4179-ADD4-11DAD26F5E87}";
			var transcoder = manager.CreateTranscoder(typeId);
			timelineBuilder.AttachToTranscoder(transcoder);
			return new PttTimelineMediaSource(transcoder, masterVideoJob);
		}

		private PttTimelineMediaSource(INMTranscoder transcoder, MediaContentJobVM masterVideoJob) : 
			base(transcoder.GetRootItemConfigurator(), null, null, "Root")
		{
			Transcoder = transcoder;

			// Add children
			AddChildren(this, transcoder.GetRootItemConfigurator());

			// Stays null if masterVideoJob is null, since Create accepts a null job when collecting
			// linked jobs.
			Encoder = masterVideoJob != null ? masterVideoJob.Encoder.Default : null;
			SetEncoderProfile(Encoder as PttEncoder);
		}

		#endregion

		#region PttItem overrides

		#region Child manipulation

		private void AddChildren(
			PttTimelineItem item, INMTranscoderItemConfigurator configurator)
		{
			if (item == null)
				return;

			PttFileItem last = null;

			for (int childCount = configurator.GetChildItemCount(), i = 0; i < childCount; ++i)
			{
				var id = configurator.GetChildItemId(i);
				var childConfigurator = configurator.GetChildItemConfigurator(id);
				// Each child's id is its position among its siblings, so the third child gets
				// "Item2". The recursion then adds that child's own children depth-first before
				// moving to the next sibling.
				var child = new PttTimelineItem(childConfigurator, item, last, "Item" + i);
				AddChildren(child, childConfigurator);
			}
		}

		#endregion

		#endregion
	}
}
