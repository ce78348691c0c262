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
    /// Converts the state of a job to a localized status text.
    /// </summary>
    public class JobStateConverter : IMultiValueConverter
    {
        #region IValueConverter Members
		/// <summary>
		/// Converts the given input to a localized string, based on the state of the job.
		/// </summary>
		/// <param name="values">A <see cref="RecodeJobState"/> followed by an optional progress text.</param>
		/// <param name="targetType">This parameter is unused.</param>
		/// <param name="parameter">This parameter is unused.</param>
		/// <param name="culture">This parameter is unused.</param>
		/// <returns>The progress text for a job in progress if it is not empty; otherwise the localized text of the state, or an empty string for an unknown state.</returns>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
            // values[0] must be a RecodeJobState; a null or other type throws an invalid cast here
            // rather than falling to the default branch.
            switch ((RecodeJobState)values[0])
            {
                case RecodeJobState.InQueue:
                    return StringLoader.LoadString("idsJobStateInQueue");
                case RecodeJobState.Done:
                    return StringLoader.LoadString("idsJobStateDone");
				// Only this state reads values[1], so the binding must supply a second value
				// whenever a job can be in progress, or the index throws.
				case RecodeJobState.InProgress:
					string additionInfo = (string) values[1];
                    // A non-empty progress text replaces the generic label; null or an empty
                    // string falls back to the localized "in progress" text.
                    if (!String.IsNullOrEmpty(additionInfo)) return additionInfo;
					return StringLoader.LoadString("idsJobStateInProgress");
                case RecodeJobState.Paused:
                    return StringLoader.LoadString("idsJobStatePaused");
                case RecodeJobState.Failed:
                    return StringLoader.LoadString("idsJobStateFailed");
                case RecodeJobState.Draft:
                    return StringLoader.LoadString("idsJobStateDraft");
                case RecodeJobState.Stopped:
                    return StringLoader.LoadString("idsJobStateStopped");
                case RecodeJobState.New:
                    return StringLoader.LoadString("idsJobStateNew");
                // Unknown states show nothing rather than throwing, so a newly added state stays
                // blank until it gets a case here.
                default:
                    return "";
            }
		}

        /// <summary>
        /// Status text is display only; there is no way back from a label to a state.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
		#endregion
    }
}
