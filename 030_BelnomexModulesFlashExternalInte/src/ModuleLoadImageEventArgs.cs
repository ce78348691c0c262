using System;

namespace Belnomex.Modules.Flash.ExternalInterface
{
	public class ModuleLoadImageEventArgs : EventArgs
	{
		private readonly string _url;
		private readonly Action<string, string> _complete;
		private readonly Action<string, string> _error;

		internal static ModuleLoadImageEventArgs Create(string url, Action<string, string> complete, Action<string, string> error)
		{
			return new ModuleLoadImageEventArgs(url, complete, error);
		}

		public string Url
		{
			get { return _url; }
		}

		/// <summary>
		/// Tells the module the image of <see cref="Url"/> is loaded at the new url.
		/// </summary>
		public void Complete(string newUrl)
		{
			_complete.Invoke(_url, newUrl);
		}

		/// <summary>
		/// Tells the module the image of <see cref="Url"/> failed to load.
		/// </summary>
		public void Error(string errorMessage)
		{
			_error.Invoke(_url, errorMessage);
		}

		private ModuleLoadImageEventArgs(string url, Action<string, string> complete, Action<string, string> error)
		{
			_url = url;
			_complete = complete;
			_error = error;
		}
	}
}
