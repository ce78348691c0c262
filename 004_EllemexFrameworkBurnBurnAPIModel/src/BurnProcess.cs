using System.ComponentModel;
using BurnAPILib;
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.BurnAPIModel
{
	/// <summary>
	/// Follows a running burn: the worker waits for the engine thread, and every half second the
	/// progress, phases, speed, buffer and current item are copied into the burn context on the
	/// thread that started the process.
	/// </summary>
	internal sealed class BurnProcess : AbstractProcess<IBurnProgress>
	{
		private const uint PollingInterval = 500;

		internal BurnProcess(BurnContext parent, IActionInternal action)
			: base(parent, action)
		{
		}

		protected override void Polling(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker worker = (BackgroundWorker)sender;
			while (!BurnEngineProgress.WaitForThreadEnd(PollingInterval))
			{
				if (worker.CancellationPending)
				{
					// The engine was told to abort; its thread still has to end.
					BurnEngineProgress.WaitForThreadEnd(uint.MaxValue);
					e.Cancel = true;
					return;
				}
				worker.ReportProgress(0);
			}
		}

		protected override void UpdateProgress(object sender, ProgressChangedEventArgs e)
		{
			if (BurnEngineProgress == null)
				return;
			BurnAPILib_BurnPhase phase;
			// Both phase enums list the same phases in the same order.
			parentContext.BurnProgress = BurnEngineProgress.GetCurrentBurnPhase(out phase);
			parentContext.CurrentBurnPhase = (BurnPhase)phase;
			parentContext.CurrentSubBurnPhase = (SubBurnPhase)BurnEngineProgress.GetCurrentSubBurnPhase();
			parentContext.TransferSpeed = (int)BurnEngineProgress.GetCurrentTransferSpeed();
			BurnContext.RecorderBufferState bufferState = new BurnContext.RecorderBufferState();
			bufferState.recorderBufferStateAvailable = BurnEngineProgress.GetCurrentRecorderBufferState(out bufferState.recorderBufferSize, out bufferState.recorderBufferFilled);
			parentContext.CurrentRecorderBufferState = bufferState;
			parentContext.TransferItem = BurnEngineProgress.GetCurrentTransferredItem();
		}
	}
}
