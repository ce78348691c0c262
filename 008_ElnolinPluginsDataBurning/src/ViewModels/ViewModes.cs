/*
 * Declares one internal string constant that is used as the default view mode identifier.
 */
namespace Elnolin.Plugins.DataBurning.ViewModels
{
	internal static class ViewModes
	{
		public const string Default = "DataBurning.Default";
	}
}
