/*
 * Static access point that forwards to Skinning: CurrentResources and Dictionary both return
 * Skinning.CurrentResources, and CreateToolWindow delegates window creation.
 */
using System.Windows;
using Ellemex.Framework.UXLibrary.Skins;

namespace Ellemex.Framework.UXLibrary
{
	public static class Globals
	{
		static Globals()
		{
			var app = Application.Current;
		}

		public static System.Windows.ResourceDictionary CurrentResources
		{
			get
			{
				return Skinning.CurrentResources;
			}
		}

		public static System.Windows.ResourceDictionary Dictionary
		{
			get
			{
				return CurrentResources;
			}
		}

		public static Window CreateToolWindow()
		{
			return Skinning.CreateToolWindow();
		}
	}
}
