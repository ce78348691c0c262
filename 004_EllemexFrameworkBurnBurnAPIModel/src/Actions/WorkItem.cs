using System.Collections.Generic;
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.BurnAPIModel.Actions
{
	/// <summary>
	/// One step of a queued job for the MultiActionManager: which action to start on which device
	/// with which compilation, and the phase the context shows meanwhile.
	/// </summary>
	internal sealed class WorkItem
	{
		internal enum ActionId
		{
			Burn,
			Erase,
			Eject,
			/// <summary>
			/// Eject, then wait until a disc of one of the TargetMediaTypes is inserted.
			/// </summary>
			EjectAndWaitForDisc
		}

		public WorkItem()
		{
			TargetMediaTypes = new HashSet<MediaType>();
		}

		public ActionId ActionIdentifier { get; set; }

		public ICompilation Compilation { get; set; }

		public OpticalDevice TargetDevice { get; set; }

		/// <summary>
		/// The media types a disc must have to end the wait of EjectAndWaitForDisc; empty when
		/// nothing was asked for.
		/// </summary>
		public HashSet<MediaType> TargetMediaTypes { get; set; }

		public MultiBurnProcessPhase Phase { get; set; }

		/// <summary>
		/// When set, the image compilation of the item is pointed at this image file before it starts.
		/// </summary>
		public string TemporaryImageCompilationFileName { get; set; }
	}
}
