/*
 * Contract for one drive operation that can be started, run for several copies, aborted, or
 * triggered through commands.
 */
using System;
using System.Windows.Input;

namespace Ellemex.Framework.Burn.ViewModel
{
	public interface IAction : IDisposable
	{
		bool CanStart { get; }
		void Start();
		void StartMultiBurning(uint count);

		bool CanAbort { get; }
		void Abort();

		ICommand StartCommand { get; }
		ICommand AbortCommand { get; }

		void Prepare();
		void Done();
		ActionType ActionType { get; }
	}
}
