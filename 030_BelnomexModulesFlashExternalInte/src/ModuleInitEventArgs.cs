using System;
using Belnomex.Modules.Flash.ExternalInterface.Model;

namespace Belnomex.Modules.Flash.ExternalInterface
{
	public class ModuleInitEventArgs : EventArgs
	{
		private readonly string _uid;
		private readonly Action<string, InitialParameters> _callback;
		private bool _handled;

		internal static ModuleInitEventArgs Create(string uid, Action<string, InitialParameters> callback)
		{
			return new ModuleInitEventArgs(uid, callback);
		}

		/// <summary>
		/// Retrieves a value indicating whether this instance flagged as handled.
		/// </summary>
		public bool Handled
		{
			get { return _handled; }
		}

		/// <summary>
		/// Sends the initial parameters back to the module with the uid of the request.
		/// </summary>
		public void Complete(InitialParameters initialParameters)
		{
			_handled = true;

			_callback.Invoke(_uid, initialParameters);
		}

		private ModuleInitEventArgs(string uid, Action<string, InitialParameters> callback)
		{
			_uid = uid;
			_callback = callback;
		}
	}
}
