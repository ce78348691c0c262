/*
 * Shows the audio and subtitle streams of the selected media item as checkable lists and lets the
 * user enable, reorder and edit them. Setting StreamContainer rebuilds AudioStreams and
 * SubtitleStreams from the current job in Locator. The audio edit view models come from an encoder
 * that is created once and kept until the control unloads. Child checkboxes raise SelectionChanged
 * and recompute the tri-state header checkboxes, while header checkboxes push their state down to
 * every child. Reordering, by the move commands or by drag and drop, keeps each AudioStream.Index
 * equal to its position in AudioStreams.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Encoding;
using Ellemex.Recode.Helper;
using Ellemex.Recode.Helper.DragDrop;
using Ellemex.Recode.MediaInfo;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Controls
{
    /// <summary>
    /// Interaction logic for StreamSelectionControl.xaml
    /// </summary>
    public partial class StreamSelectionControl : UserControl
    {
        public static readonly DependencyProperty IsDragAndDropRunningProperty = DependencyProperty.Register("IsDragAndDropRunning", typeof(bool), typeof(StreamSelectionControl));
        public static readonly DependencyProperty OutputIsDVDProperty = DependencyProperty.Register("OutputIsDVD", typeof(bool), typeof(StreamSelectionControl));
        /// <summary>
        /// Only StreamContainer has a change callback, so assigning a new container is what
        /// rebuilds both stream lists.
        /// </summary>
        public static readonly DependencyProperty StreamContainerProperty = DependencyProperty.Register("StreamContainer", typeof(IItem), typeof(StreamSelectionControl), new UIPropertyMetadata(new PropertyChangedCallback(OnStreamContainerChanged)));
        public static readonly DependencyProperty AudioStreamsProperty = DependencyProperty.Register("AudioStreams", typeof(ObservableCollection<AudioProfileEditVM>), typeof(StreamSelectionControl));
        public static readonly DependencyProperty SubtitleStreamsProperty = DependencyProperty.Register("SubtitleStreams", typeof(IEnumerable<object>), typeof(StreamSelectionControl));
        /// <summary>
        /// ShowFileSize defaults to true; the other bool properties use the default of false.
        /// </summary>
        public static readonly DependencyProperty ShowFileSizeProperty = DependencyProperty.Register("ShowFileSize", typeof(bool), typeof(StreamSelectionControl), new UIPropertyMetadata(true));

        static StreamSelectionControl()
        {
            // makes the designer work properly 
            DesignerSupport.Initialize();
        }

        public StreamSelectionControl()
        {
            InitializeComponent();
        }

        private void root_Loaded(object sender, RoutedEventArgs e)
        {
            // Header states are computed from whatever lists are bound at load time; later changes
            // go through the checkbox handlers and OnStreamContainerChanged.
            AudioHeaderCheckBox.IsChecked = UpdateParentState(AudioStreams);
            SubtitlesHeaderCheckBox.IsChecked = UpdateParentState(SubtitleStreams);
            // DragDropHelper's events are static, so they are attached here and detached in
            // Unloaded to keep a reloaded control from being subscribed twice.
            DragDropHelper.BeginDragDrop += OnBeginDragDrop;
            DragDropHelper.EndDragDrop += OnEndDragDrop;
        }

        private void root_Unloaded(object sender, RoutedEventArgs e)
        {
            DragDropHelper.BeginDragDrop -= OnBeginDragDrop;
            DragDropHelper.EndDragDrop -= OnEndDragDrop;
            // Dropping the encoder makes OnStreamContainerChanged build a new one from the
            // then-current profile the next time a container is set.
            LocalEncoder = null;
        }

        private void OnEndDragDrop(object sender, EventArgs e)
        {
            IsDragAndDropRunning = false;

            if (AudioStreams == null)
                return;

            // After a drop the collection order is the new stream order, so indexes are rewritten
            // by position: items reordered to C, A, B get indexes 0, 1, 2 in that order.
            int index = 0;
            foreach (AudioProfileEditVM vm in AudioStreams)
            {
                vm.AudioStream.Index = index++;
            }
        }

        private void OnBeginDragDrop(object sender, EventArgs e)
        {
            // Check if dragging originates from here
            if (sender is FrameworkElement)
            {
                // Any drag in the application raises the static event, so only drags from the
                // elements named audioStreams or subtitleStreams set the flag, while every end of
                // drag clears it.
                if ((sender as FrameworkElement).Name == "audioStreams" ||
                    (sender as FrameworkElement).Name == "subtitleStreams")
                {
                    IsDragAndDropRunning = true;
                }
            }
        }

        /// <summary>
        /// Its FirstAudio seeds each AudioProfileEditVM built for non-DVD output.
        /// </summary>
        public IEncoder LocalEncoder { get; private set; }

        public bool IsDragAndDropRunning
        {
            get { return (bool)GetValue(IsDragAndDropRunningProperty); }
            set { SetValue(IsDragAndDropRunningProperty, value); }
        }

        /// <summary>
        /// Returns TRUE if all checkboxes are TRUE, FALSE if all checkboxes are false and null if there is a mix.
        /// </summary>
        private bool? UpdateParentState(IEnumerable<object> children)
        {
            // The following code structure is needed in order to deal with the complex data structures behind...
            bool oneCheckboxIsTrue = false;
            bool oneCheckboxIsFalse = false;
            // A null or empty list returns false, the same as all unchecked. The loop stops at the
            // first pair of differing states, so [on, off, on] returns null after the second item.
            if (children != null)
            {
                foreach (var child in children)
                {
                    bool subchecked = false;
                    // Audio entries wrap their stream, so Enabled is read from AudioStream; a
                    // child of any other type counts as unchecked.
                    var viewmodel = child is AudioProfileEditVM ? (child as AudioProfileEditVM).AudioStream : child;
                    if (viewmodel is IItem)
                    {
                        subchecked = (viewmodel as IItem).Enabled;
                    }
                    else if (viewmodel is SubtitleStreamGroup)
                    {
                        subchecked = (viewmodel as SubtitleStreamGroup).Enabled;
                    }
                    else if (viewmodel is AudioStreamGroup)
                    {
                        subchecked = (viewmodel as AudioStreamGroup).Enabled;
                    }

                    if (subchecked)                       
                        oneCheckboxIsTrue = true;
                    else
                        oneCheckboxIsFalse = true;

                    if (oneCheckboxIsTrue && oneCheckboxIsFalse)
                        return null;
                }
            }

            return oneCheckboxIsTrue;
        }

        public void OnAudioCheckboxCheckedHandler(object sender, RoutedEventArgs e)
        {
            // SelectionChanged is raised with null event args before the header is recomputed.
            if (SelectionChanged != null)
                SelectionChanged(this, null);

            AudioHeaderCheckBox.IsChecked = UpdateParentState(AudioStreams);
        }

        public void OnSubtitleCheckboxCheckedHandler(object sender, RoutedEventArgs e)
        {
            if (SelectionChanged != null)
                SelectionChanged(this, null);

            SubtitlesHeaderCheckBox.IsChecked = UpdateParentState(SubtitleStreams);
        }

        public void OnParentCheckboxCheckedHandler(object sender, EventArgs e)
        {
            // A null IsChecked counts as unchecked, so that state disables every child.
            bool @checked = (sender as CheckBox).IsChecked ?? false;
            // Any name other than AudioHeaderCheckBox, compared without case, selects the subtitle
            // list.
            IEnumerable<object> children = String.Compare((sender as CheckBox).Name, "AudioHeaderCheckBox", StringComparison.OrdinalIgnoreCase) == 0 ? AudioStreams : SubtitleStreams;

            if (children == null)
                return;

            // The following code structure is needed in order to deal with the complex data structures behind...
            foreach (var child in children)
            {
                // Uses the same type dispatch as UpdateParentState; children of other types are
                // left unchanged.
                var viewmodel = child is AudioProfileEditVM ? (child as AudioProfileEditVM).AudioStream : child;
                if (viewmodel is IItem)
                {
                    (viewmodel as IItem).Enabled = @checked;
                }
                else if (viewmodel is SubtitleStreamGroup)
                {
                    (viewmodel as SubtitleStreamGroup).Enabled = @checked;
                }
                else if (viewmodel is AudioStreamGroup)
                {
                    (viewmodel as AudioStreamGroup).Enabled = @checked;
                }
            }
        }

        public static void OnStreamContainerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The output type comes from the job in the locator, not from this control's
            // OutputIsDVD property.
            MediaContentJobVM master = Locator.Instance.MasterVM.CurrentJobViewModel as MediaContentJobVM;
            StreamSelectionControl control = d as StreamSelectionControl;

            if (control == null)
                return;

            // A null item, an item that is not an IStreamContainer, or a job that is not a
            // MediaContentJobVM clears both lists.
            if (control.StreamContainer != null && (control.StreamContainer is IStreamContainer) && master != null)
            {
                // A fresh list replaces the bound collection instead of clearing it.
                control.AudioStreams = new AudioStreamList();
                IStreamContainer stream = control.StreamContainer as IStreamContainer;

                if (!master.OutputIsDVD)
                {
                    // With non-DVD output a DVD menu gets empty lists.
                    if (stream is IDvdMenu)
                    {
                        control.Clear(); return;
                    }

                    // The encoder is built only when none exists, so later containers reuse the
                    // one whose properties were set from the first container.
                    if (control.LocalEncoder == null)
                    {
                        control.LocalEncoder = EncoderFactory.CreateEncoder(master.CurrentBaseProfileInfo, 1);
                        EncoderFactory.SetEncoderProperties(control.LocalEncoder, master.CurrentBaseProfileInfo, stream);                        
                    }

                    // If the factory returns null, no audio entries are added, but subtitles are
                    // still listed.
                    if (control.LocalEncoder != null)
                    {
                        // Only PttItem audio streams are listed, sorted by their Index.
                        var qry = from x in stream.AudioStreams.Where((x) => x is PttItem).OrderBy((x) => (x as PttItem).Index)
                                  select x;

                        // Only the first entry starts with its editor expanded.
                        bool expanded = true;
                        foreach (IAudioStream audio in qry)
                        {
                            control.AudioStreams.Add(new AudioProfileEditVM(master.CurrentBaseProfileInfo, control.LocalEncoder.FirstAudio, audio) { IsAudioEditingExpanded = expanded });
                            expanded = false;
                        }
                    }
                }
                else
                {
                    // With DVD output every audio stream is listed in source order, with no
                    // encoder audio profile.
                    foreach (IAudioStream audio in stream.AudioStreams)
                    {
                        control.AudioStreams.Add(new AudioProfileEditVM(master.CurrentBaseProfileInfo, null, audio));
                    }
                }
                
                // Subtitles are sorted by Name and copied into a list.
                control.SubtitleStreams = stream.SubtitleStreams.OrderBy(x => x.Name).ToList();
                control.AudioHeaderCheckBox.IsChecked = control.UpdateParentState(control.AudioStreams);
                control.SubtitlesHeaderCheckBox.IsChecked = control.UpdateParentState(control.SubtitleStreams);
            }
            else
            {
                control.Clear();
            }
        }

        private void Clear()
        {
            AudioStreams = new AudioStreamList();
            SubtitleStreams = new object[0];
        }

        public ICommand MoveUp
        {
            get
            {
                // The command parameter is the AudioProfileEditVM to move; -1 moves it one row up.
                return new RelayCommand(param => { MoveItem(param as AudioProfileEditVM, -1); });
            }
        }

        public ICommand MoveDown
        {
            get
            {
                return new RelayCommand(param => { MoveItem(param as AudioProfileEditVM, 1); });
            }
        }
        private void MoveItem(AudioProfileEditVM item, int offset) 
        {
            int oldIndex = AudioStreams.IndexOf(item);
            int newIndex = oldIndex + offset;

            // A move past either end, or of an item not in the list, does nothing.
            if (oldIndex != -1 && newIndex >= 0 && newIndex < AudioStreams.Count)
            {
                // Example: with A and B at positions 0 and 1, moving A down gives [B, A], and
                // SwapIndexes then sets A.AudioStream.Index to 1 and B's to 0.
                AudioStreams[oldIndex] = AudioStreams[newIndex];
                AudioStreams[newIndex] = item;
                // After the swap, AudioStreams[oldIndex] holds the neighbour that changed places
                // with item.
                AudioStreamList.SwapIndexes(item, AudioStreams[oldIndex]);
            }
        }

        public ICommand EditAudioCommand
        {
            get
            {
                return new RelayCommand(param => { EditAudio(param as AudioProfileEditVM); });
            }
        }

        private void EditAudio(AudioProfileEditVM item)
        {
            // When an item expands, every other item collapses, so at most one editor stays open;
            // collapsing an item changes no others.
            if (item != null && item.IsAudioEditingExpanded)
            {
                foreach (AudioProfileEditVM vm in AudioStreams)
                {
                    // When another item is being expanded then collapse this one 
                    if (vm != item) vm.IsAudioEditingExpanded = false;
                }
            }
        }

        public bool OutputIsDVD
        {
            get { return (bool)GetValue(OutputIsDVDProperty); }
            set { SetValue(OutputIsDVDProperty, value); }
        } 

        public IItem StreamContainer
        {
            get { return (IItem)GetValue(StreamContainerProperty); }
            set { SetValue(StreamContainerProperty, value); }
        } 

        public event RoutedEventHandler SelectionChanged;

        public ObservableCollection<AudioProfileEditVM> AudioStreams
        {
            get { return (ObservableCollection<AudioProfileEditVM>)GetValue(AudioStreamsProperty); }
            set { SetValue(AudioStreamsProperty, value); }
        }

        public IEnumerable<object> SubtitleStreams
        {
            get { return (IEnumerable<object>)GetValue(SubtitleStreamsProperty); }
            set { SetValue(SubtitleStreamsProperty, value); }
        }

        public bool ShowFileSize
        {
            get { return (bool)GetValue(ShowFileSizeProperty); }
            set { SetValue(ShowFileSizeProperty, value); }
        }
    }

    public class AudioStreamList : ObservableCollection<AudioProfileEditVM>
    {
        /// <summary>
        /// Exchanges the AudioStream.Index values of two entries; if either entry is null, nothing
        /// changes.
        /// </summary>
        public static void SwapIndexes(AudioProfileEditVM itemA, AudioProfileEditVM itemB)
        {
            if (itemA != null && itemB != null)
            {
                int index = itemB.AudioStream.Index;
                itemB.AudioStream.Index = itemA.AudioStream.Index;
                itemA.AudioStream.Index = index;
            }
        }
    }

    public class IsFirstOrLastToBooleanConverter : System.Windows.Data.IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // values[0] is the row's item and values[1] is the whole list.
            AudioProfileEditVM vm = values[0] as AudioProfileEditVM;
            IEnumerable<AudioProfileEditVM> list = values[1] as IEnumerable<AudioProfileEditVM>;

            if (vm != null && list != null)
            {
                // Parameter "1" yields false when the item is first; any other parameter yields
                // false when it is last.
                if (object.Equals(parameter, "1"))
                {
                    return !list.FirstOrDefault().Equals(vm);
                }
                else
                {
                    return !list.LastOrDefault().Equals(vm);
                }
            }
            else
            {
                // If either value is missing or has the wrong type, the result is true.
                return true;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
