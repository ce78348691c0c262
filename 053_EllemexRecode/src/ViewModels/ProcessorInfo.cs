/*
 * Holds a processor entry's name and index, with IsEnabled stored as a dependency property
 * defaulting to false so bindings follow its changes, while Name and Index send no change
 * notification.
 */
using System;
using System.Windows;

namespace Ellemex.Recode.ViewModels
{
    public class ProcessorInfo : DependencyObject
    {

        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.Register("IsEnabled", typeof(bool), typeof(ProcessorInfo), new UIPropertyMetadata(false));

        public string Name { get; set; }
        public int Index { get; set; }

        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }
    }
}
