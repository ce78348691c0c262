/*
 * Multi-value converter that decides whether a target appears in the target list, returning a
 * bool. It returns false only when the target is BurnToDisc and the second value is a settings
 * control whose data context is a RipDvdJobListVM holding a RipDvdJobVM whose
 * IsBurnToDiscAvailable is false. Every other combination yields true.
 */
using System;
using System.Windows.Data;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Controls;

namespace Ellemex.Recode.Converters
{
    public class RecorderToTargetListVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The as-casts turn a missing or wrongly typed binding value into null, which falls
            // through to true.
            var target = values[0] as ViewModels.Target;

            if (target != null && target.ID == TargetType .BurnToDisc)
            {
                var settingsControl = values[1] as GlobalOutputSettingsControl;
                if (settingsControl != null && settingsControl.DataContext != null)
                {
                    // We are in RipDvd so subtract the recroding tab
                    var ripDvdJobListVM = settingsControl.DataContext as ViewModels.RipDvdJobListVM;

                    if (ripDvdJobListVM != null)
                    {
                        // JobViewModel may hold another job type, and only a RipDvdJobVM can hide
                        // the burn target.
                        var ripDvdJobVM = ripDvdJobListVM.JobViewModel as ViewModels.RipDvdJobVM;
                        if (ripDvdJobVM != null)
                            return ripDvdJobVM.IsBurnToDiscAvailable;
                    }
                }
            }

            //dont subtract the record tab
            return true;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; the binding cannot write back.
            throw new NotSupportedException();
        }
    }
}
