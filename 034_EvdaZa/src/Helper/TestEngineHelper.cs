using System;
using System.Linq;

namespace EvdaZa.Helper
{
	/// <summary>
	/// Tells whether the process was started by the automated test engine, which passes the
	/// switch /TestEngine (or -TestEngine) on the command line.
	/// </summary>
	public static class TestEngineHelper
	{
		private static readonly Lazy<bool> isStartedByTestEngine = new Lazy<bool>(() =>
			CommandLine.Parse(Environment.GetCommandLineArgs().Skip(1)).Switches.ContainsKey("TestEngine"));

		public static bool IsStartedByTestEngine
		{
			get { return isStartedByTestEngine.Value; }
		}
	}
}
