using System;
using System.Dynamic;
using System.Globalization;
using System.Resources;
using System.Windows.Data;

using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Resources;

namespace Ellemex.Recode.Helper
{
	/// <summary>
	/// Converts the state of a job to a localized tooltip text.
	/// </summary>
	public class JobStateToTooltipConverter : IValueConverter
	{
		#region IValueConverter Members
		/// <summary>
		/// Converts the given job state to its tooltip text.
		/// </summary>
		/// <param name="value">A <see cref="RecodeJobState"/>.</param>
		/// <param name="targetType">This parameter is unused.</param>
		/// <param name="parameter">This parameter is unused.</param>
		/// <param name="culture">This parameter is unused.</param>
		/// <returns>The localized tooltip of the state, or null if the state has no tooltip.</returns>
        public object Convert(object value, Type targetType, object parameter,CultureInfo culture)
		{
            // The cast throws if the bound value is null or not a RecodeJobState.
            switch((RecodeJobState)value)
            {
                    case RecodeJobState.InQueue:
                    return StringLoader.LoadString("idsJobStateInQueueTooltip");
                case RecodeJobState.Paused:
                    return StringLoader.LoadString("idsJobStatePausedTooltip");
                case RecodeJobState.Failed:
                    return StringLoader.LoadString("idsJobStateFailedTooltip");
                case RecodeJobState.Draft:
                    return StringLoader.LoadString("idsJobStateDraftTooltip");
                case RecodeJobState.New:
                    // The key here breaks the "idsJobState...Tooltip" pattern the other states
                    // follow, so renaming resources must keep it in step.
                    return StringLoader.LoadString("idsJobNewTooltip");
				// Running and finished jobs return null so no tooltip is shown at all, not an
				// empty one.
				case RecodeJobState.InProgress:
				case RecodeJobState.Done:
                    return null;
                // A stopped job reuses the user-abort text instead of a state-specific tooltip.
                case RecodeJobState.Stopped:
                    return StringLoader.LoadString("idsUserAbort");
                default:
                    return null;
            }

		}

        public object ConvertBack(object value, Type targetType, object parameter,CultureInfo culture)
		{
            throw new NotSupportedException();
		}
		#endregion
    }
}
