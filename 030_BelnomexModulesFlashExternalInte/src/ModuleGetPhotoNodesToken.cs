using Belnomex.Modules.Flash.ExternalInterface.Model;

namespace Belnomex.Modules.Flash.ExternalInterface
{
	/// <summary>
	/// Carries a pending photo node request until it is answered.
	/// </summary>
	public class ModuleGetPhotoNodesToken
	{
		private readonly string _uid;
		private readonly ModuleGetPhotoNodesEventCallbackHandler _callback;

		/// <summary>
		/// Retrieves the unique ID assigned to this token.
		/// </summary>
		public string Uid
		{
			get { return _uid; }
		}

		internal ModuleGetPhotoNodesToken(string uid, ModuleGetPhotoNodesEventCallbackHandler callback)
		{
			_uid = uid;
			_callback = callback;
		}

		/// <summary>
		/// Returns complete the photo albums request to the javascript interface using the passed in nodes.
		/// </summary>
        /// <param name="nodes">Album instances to set as the result.</param>
        public void Complete(IPhotoNode[] nodes)
		{
			// The same uid is passed back with the nodes. Calling this more than once sends more
			// than one reply.
			_callback.Invoke(_uid, nodes);
		}
	}
}
