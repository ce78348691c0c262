using System;
using Belnomex.Modules.Flash.ExternalInterface.Model;

namespace Belnomex.Modules.Flash.ExternalInterface
{
	public class ModuleGetPhotoItemsEventArgs : EventArgs
	{
		private readonly string _uid;
		private readonly string[] _fileNames;
		private readonly Action<string, Photo[]> _callback;
		private bool _handled;

		internal static ModuleGetPhotoItemsEventArgs Create(string uid, string[] fileNames, Action<string, Photo[]> callback)
		{
			return new ModuleGetPhotoItemsEventArgs(uid, fileNames, callback);
		}

		/// <summary>
		/// Retrieves a value indicating whether this instance flagged as handled.
		/// </summary>
		public bool Handled
		{
			get { return _handled; }
		}

		/// <summary>
		/// The filenames of the photos requested.
		/// </summary>
		public string[] FileNames
		{
			get { return _fileNames; }
		}

		/// <summary>
		/// Sends the photo items back to the module with the uid of the request.
		/// </summary>
		public void Complete(Photo[] photos)
		{
			_handled = true;

			_callback.Invoke(_uid, photos);
		}

		private ModuleGetPhotoItemsEventArgs(string uid, string[] fileNames, Action<string, Photo[]> callback)
		{
			_uid = uid;
			_fileNames = fileNames;
			_callback = callback;
		}
	}
}
