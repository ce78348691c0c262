/*
 * Event data carrying one result string, built only through the internal Create factory and read
 * back through the read-only Result property.
 */
using System;

namespace Belnomex.Modules.Flash.ExternalInterface
{
	public class ModuleAddToCartCompleteEventArgs : EventArgs
	{
		private readonly string _result;

		internal static ModuleAddToCartCompleteEventArgs Create(string result)
		{
			return new ModuleAddToCartCompleteEventArgs(result);
		}

		public string Result
		{
			get { return _result; }
		}

		private ModuleAddToCartCompleteEventArgs(string result)
		{
			_result = result;
		}
	}
}
