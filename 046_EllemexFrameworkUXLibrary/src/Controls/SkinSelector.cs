/*
 * A user control that keeps a skin combo box and the global Skinning state in step in both
 * directions. Global skin changes arrive through Skinning.SkinChangedEvent and reach ReactOnChange
 * on this control's thread, which moves the selection. User selections go through
 * SkinSelectionChanged, which writes Skinning.ActiveSkin on Skinning's dispatcher. The
 * isInReactOnChange flag breaks the loop between the two, and the combo box's Loaded handler runs
 * one sync pass at start.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ellemex.Framework.UXLibrary.Controls
{
    using System;
    using System.Collections.Generic;
    using Skins;

    public partial class SkinSelector : UserControl
    {
        #region DependencyProperty Definitions

        public static readonly DependencyProperty ComboBoxStyleProperty =
            DependencyProperty.Register("ComboBoxStyle", typeof(Style), typeof(SkinSelector),
                                        new UIPropertyMetadata(OnComboBoxStyleChanged));

        /// <summary>
        /// True while ReactOnChange moves the selection, so the SelectionChanged this causes is not
        /// written back to Skinning.ActiveSkin.
        /// </summary>
        private bool isInReactOnChange = false;

        #endregion

        /// <summary>
        /// Creates a new <see cref="SkinSelector" /> instance.
        /// </summary>
        public SkinSelector()
        {
            Action attachSkinChanged;

            // On Skinning's own thread the plain handler is attached. Otherwise the attachment
            // runs synchronously on Skinning's dispatcher, using a handler that re-posts each
            // event to this control's dispatcher.
            if (Skinning.CheckAccess())
                Skinning.SkinChangedEvent+= Skinning_SkinChangedEvent;
            else
            {
                attachSkinChanged =
                    () => { Skinning.SkinChangedEvent += Skinning_SkinChangedEvent_ToMarshal; };
                Skinning.Dispatcher.Invoke(attachSkinChanged);
            }

            InitializeComponent();

            this.PART_SkinSelection.Loaded += this.combobox_Loaded;
        }

        void Skinning_SkinChangedEvent(object sender, SkinChangedEventArgs e)
        {
            this.ReactOnChange(e);
        }

        private void Skinning_SkinChangedEvent_ToMarshal(object sender, SkinChangedEventArgs e)
        {
            this.Dispatcher.BeginInvoke((Action)(() => this.ReactOnChange(e)));
        }

        private void ReactOnChange(SkinChangedEventArgs e)
        {
            // Throws InvalidOperationException when not called on this control's thread.
            this.VerifyAccess();

            if (!this.isInReactOnChange)
            {
                this.isInReactOnChange = true;

                var globalResourceDictionary = Skinning.CurrentResources;
                // Only changes to the global dictionary count, compared by reference, and a skin
                // that is already selected is not set again, which avoids a redundant
                // SelectionChanged.
                if ((object.ReferenceEquals(e.Resources, globalResourceDictionary)) && 
                    (!e.NewSkin.Equals(this.PART_SkinSelection.SelectedItem)))
                    this.PART_SkinSelection.SelectedItem = e.NewSkin;
                this.isInReactOnChange = false;
            }
        }

        void SkinSelectionChanged( object sender, RoutedEventArgs e )
        {
            if ( !this.isInReactOnChange )
            {
                var selectionEvent = e as SelectionChangedEventArgs;
                var addedStyles = selectionEvent.AddedItems;
                if ( addedStyles.Count > 0 )
                {
                    // Only the first added item is used, and an item that is not an ISkinInfo
                    // becomes null.
                    var selectedStyle = addedStyles[0] as ISkinInfo;

                    // The write always happens on Skinning's dispatcher: directly when already
                    // there, otherwise posted asynchronously.
                    if ( Skinning.Dispatcher.CheckAccess() )
                        Skinning.ActiveSkin = selectedStyle;
                    else
                        Skinning.Dispatcher.BeginInvoke(
                            (Action)(() => { Skinning.ActiveSkin = selectedStyle; }));
                }
            }
        }

        #region Utilities

        #region Properties

        /// <summary>
        /// Gets or sets the <see cref="ComboBox.Style" /> value to apply, when an image is shown.
        /// </summary>
        public Style ComboBoxStyle
        {
            get { return (Style)GetValue(ComboBoxStyleProperty); }
            set { SetValue(ComboBoxStyleProperty, value); }
        }

        /// <summary>
        /// Event-Handler for the <see cref="ComboBoxStyleProperty" /> dependency property.
        /// </summary>
        private static void OnComboBoxStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var skinSelector = d as SkinSelector;

            // Copies the new style onto the combo box, and a value that is not a Style clears it.
            if (skinSelector != null)
                skinSelector.PART_SkinSelection.Style = e.NewValue as Style;
        }

        #endregion

        #endregion

        private void combobox_Loaded(object sender, RoutedEventArgs e)
        {
            var selectedSkin = this.PART_SkinSelection.SelectedItem as ISkinInfo;
            // Passes the current selection, Skinning.ActiveSkin and the global resources, so the
            // reference check in ReactOnChange passes on first load.
            var newEventArgs = new SkinChangedEventArgs(selectedSkin, Skinning.ActiveSkin, Skinning.CurrentResources);

            this.ReactOnChange(newEventArgs);
        }

        #region Properties

        public IEnumerable<ISkinInfo> Skins
        {
            get { return Skinning.AvailableSkins; }
        }

        #endregion
    }
}
