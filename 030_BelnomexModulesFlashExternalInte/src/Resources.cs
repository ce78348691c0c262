using System.Resources;

namespace Belnomex.Modules.Flash.ExternalInterface
{
	/// <summary>
	/// Strongly typed access to the strings of Resources.resx.
	/// </summary>
	internal static class Resources
	{
		private static readonly ResourceManager ResourceManager = new ResourceManager("Belnomex.Modules.Flash.ExternalInterface.Resources", typeof(Resources).Assembly);

		/// <summary>
		/// Format of the error reported when calling a module function fails; {0} is the function name.
		/// </summary>
		internal static string ModuleControlErrorMessageFormatForCall
		{
			get { return ResourceManager.GetString("ModuleControlErrorMessageFormatForCall"); }
		}

		/// <summary>
		/// Format of the error reported for a call of an unknown host function; {0} is the function name.
		/// </summary>
		internal static string ModuleControlErrorMessageFormatForSelectFunction
		{
			get { return ResourceManager.GetString("ModuleControlErrorMessageFormatForSelectFunction"); }
		}

		/// <summary>
		/// Format of the error reported for an unknown connectivity status; {0} is the status.
		/// </summary>
		internal static string ModuleControlErrorMessageFormatForOnModuleConnectivityStatusChange
		{
			get { return ResourceManager.GetString("ModuleControlErrorMessageFormatForOnModuleConnectivityStatusChange"); }
		}
	}
}
