/*
 * Exposes a string identifier used for usage statistics.
 */
using System.Windows;
using Ellemex.Framework.Toolkit;
using Ellemex.Framework.UXLibrary.Controls;

namespace Ellemex.Framework.UXLibrary.Helper
{
	public interface IUsageStatisticsInfo {
		string UsageStatisticsId { get; }
	}
}
