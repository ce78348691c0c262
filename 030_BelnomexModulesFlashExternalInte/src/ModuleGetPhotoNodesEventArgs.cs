using System;
using Belnomex.Modules.Flash.ExternalInterface.Model;

namespace Belnomex.Modules.Flash.ExternalInterface
{
	public class ModuleGetPhotoNodesEventArgs : EventArgs
	{
		private readonly ModuleGetPhotoNodesToken _token;
		private readonly string _parentId;
		private bool _handled;

		internal static ModuleGetPhotoNodesEventArgs Create(string uid, string parentId, ModuleGetPhotoNodesEventCallbackHandler callback)
		{
			// The token keeps the request uid so that the reply can be matched to this request.
			return new ModuleGetPhotoNodesEventArgs(parentId, new ModuleGetPhotoNodesToken(uid, callback.Invoke));
		}

		/// <summary>
		/// Retrieves a value indicating whether this instance flagged as handled.
		/// </summary>
		public bool Handled
		{
			get { return _handled; }
		}

		/// <summary>
		/// Retrieves the parent id of the request.
		/// </summary>
		public string ParentId
		{
			get { return _parentId; }
		}

		private ModuleGetPhotoNodesEventArgs(string parentId, ModuleGetPhotoNodesToken token)
		{
			_parentId = parentId;
			_token = token;
		}

		/// <summary>
		/// Hooks the expected return value to the returned instance.
		/// </summary>
		public ModuleGetPhotoNodesToken WaitForComplete()
		{
			// Marks the request handled; the caller must later call Complete on the returned
			// token.
			_handled = true;

			return _token;
		}
		
		/// <summary>
        /// Sets the result instead of waiting for the function to return.
		/// </summary>
        /// <param name="nodes">Album instances to set as the result.</param>
        public void Complete(IPhotoNode[] nodes)
		{
			// Sets Handled before replying, so the flag is already true if the callback runs
			// synchronously.
			_handled = true;

			_token.Complete(nodes);
		}
	}
}
