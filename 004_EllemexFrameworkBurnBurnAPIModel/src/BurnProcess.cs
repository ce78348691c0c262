using System;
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
			Poll((BackgroundWorker)sender, e, BurnEngineProgress.WaitForThreadEnd);
		}

		/// <summary>
		/// Waits for the engine thread and reports progress every half second; after a cancel the
		/// engine was told to abort, and its thread still has to end. The erase process polls alike.
		/// </summary>
		internal static void Poll(BackgroundWorker worker, DoWorkEventArgs e, Func<uint, bool> waitForThreadEnd)
		{
			while (!waitForThreadEnd(PollingInterval))
			{
				if (worker.CancellationPending)
				{
					waitForThreadEnd(uint.MaxValue);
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
