using System;

namespace Belnomex.Modules.Flash.ExternalInterface
{
	public class ModuleAddPhotosToSelectionEventArgs : EventArgs
	{
        
		/// <summary>
		/// Creates a new instance of <see cref="ModuleAddPhotosToSelectionEventArgs"/> class.
		/// </summary>
		internal static ModuleAddPhotosToSelectionEventArgs Create()
		{
            return new ModuleAddPhotosToSelectionEventArgs();
		}

		private ModuleAddPhotosToSelectionEventArgs()
		{
		}
	}
}
