using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using Ellemex.Framework.Wpf;
using Ellemex.License;
using SolutionExplorerCLI;

namespace Ellemex.Framework.Policy.Brivarel
{
	/// <summary>
	/// Opens the application's help: the file Help\&lt;culture&gt;\&lt;application name&gt;.chm beside the
	/// installed program, in the installed and allowed culture nearest to the one asked for.
	/// </summary>
	public class HelpLauncher
	{
		EllemexApplicationId applicationId;
		string appName;
		CultureInfoHelper cultureInfoHelper;
		SolutionExplorer solutionExplorer;

		public HelpLauncher(EllemexApplicationId applicationId, string appName,
		                    CultureInfoHelper cultureInfoHelper, SolutionExplorer solutionExplorer)
		{
			this.applicationId = applicationId;
			this.appName = appName;
			this.cultureInfoHelper = cultureInfoHelper;
			this.solutionExplorer = solutionExplorer;
		}

		/// <summary>
		/// Throws HelpLauncherException with CannotFindHelp when no help file is there, and with
		/// CannotLoadHelp when it cannot be opened.
		/// </summary>
		public bool LaunchHelp(CultureInfo startCulture)
		{
			CultureInfo culture = cultureInfoHelper != null ? cultureInfoHelper.FindAvailableCulture(startCulture) : null;
			ApplicationInstallationInfo info = solutionExplorer != null ? solutionExplorer[(int)applicationId] : null;
			if(culture == null || info == null || string.IsNullOrEmpty(info.InstallationPath))
				throw new HelpLauncherException("No installed help for application " + applicationId,
				                                HelpLauncherExceptionReason.CannotFindHelp);

			string helpFile = Path.Combine(Path.GetDirectoryName(info.InstallationPath), "Help", culture.Name, appName + ".chm");
			if(!File.Exists(helpFile))
				throw new HelpLauncherException("Help file not found: " + helpFile, HelpLauncherExceptionReason.CannotFindHelp);

			try
			{
				Process.Start(helpFile);
			}
			catch(Win32Exception e)
			{
				throw new HelpLauncherException("Help file cannot be opened: " + helpFile,
				                                HelpLauncherExceptionReason.CannotLoadHelp, e);
			}
			return true;
		}
	}
}
