/*
 * Event data for a connectivity change: the internal Create factory turns a status string into a
 * ConnectivityStatus value and stores it with a message and details, all read-only afterwards.
 */
using System;

namespace Belnomex.Modules.Flash.ExternalInterface
{
	public class ModuleConnectivityStatusChangeEventArgs : EventArgs
	{
		private readonly ConnectivityStatus _status;
		private readonly string _message;
		private readonly string _details;

		/// <summary>
		/// Only the three exact, case-sensitive strings below are recognised; any other status,
		/// including null, returns null instead of an instance, so callers must check the result
		/// before raising an event with it.
		/// </summary>
		internal static ModuleConnectivityStatusChangeEventArgs Create(string status, string message, string details)
		{
		    switch (status)
		    {
		        case "connectivityFailure":

		            return new ModuleConnectivityStatusChangeEventArgs(ConnectivityStatus.Failure, message, details);

		        case "connectivityDown":

		            return new ModuleConnectivityStatusChangeEventArgs(ConnectivityStatus.Down, message, details);

		        case "connectivityUp":

		            return new ModuleConnectivityStatusChangeEventArgs(ConnectivityStatus.Up, message, details);

		    }

		    return null;
		}

        /// <summary>
        /// Retrieves the connectivity status value instance.
        /// </summary>
		public ConnectivityStatus Status
		{
			get { return _status; }
		}

		public string Message
		{
			get { return _message; }
		}

		public string Details
		{
			get { return _details; }
		}

		private ModuleConnectivityStatusChangeEventArgs(ConnectivityStatus status, string message, string details)
		{
			_status = status;
			_message = message;
			_details = details;
		}
	}
}
