using System.ComponentModel;
using BurnAPILib;
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.BurnAPIModel
{
	/// <summary>
	/// Follows a running erase: the worker waits for the engine thread, and every half second the
	/// erase progress is copied into the burn context on the thread that started the process.
	/// </summary>
	internal sealed class EraseProcess : AbstractProcess<ISimpleProgress>
	{
		internal EraseProcess(BurnContext parent, IActionInternal action)
			: base(parent, action)
		{
		}

		protected override void Polling(object sender, DoWorkEventArgs e)
		{
			BurnProcess.Poll((BackgroundWorker)sender, e, BurnEngineProgress.WaitForThreadEnd);
		}

		protected override void UpdateProgress(object sender, ProgressChangedEventArgs e)
		{
			// The engine counts to 100; the context holds the fraction done.
			if (BurnEngineProgress != null)
				parentContext.EraseProgress = BurnEngineProgress.GetProgress() / 100;
		}
	}
}
