/*
 * Window that shows two kinds of buttons: any ButtonBase placed in Buttons, and standard buttons
 * generated from the ids in PredefinedButtons. Whenever either changes, UpdateInternalButtons
 * rebuilds InternalButtons with the custom buttons first and sets InternalHasButtons. A click on a
 * predefined button raises the bubbling PredefinedButtonClick event, stores the id in
 * DialogResultPredefined and closes the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Controls;


namespace Ellemex.Framework.UXLibrary.Dialogs
    {
    [TemplatePart(Name = "PART_ButtonBar", Type = typeof(System.Windows.Controls.Panel))]
    public class WindowWithButtons : Window
        {

        public WindowWithButtons()
            {
            // InternalButtons must exist before Buttons is set, because that assignment fires
            // OnButtonsChanged, which clears InternalButtons.
            InternalButtons = new ObservableCollection<ButtonBase>();
            Buttons =  new ObservableCollection<ButtonBase>();
            // Adding or removing items rebuilds the list here; replacing the collection itself is
            // caught by OnButtonsChanged instead.
            Buttons.CollectionChanged += ButtonCollectionChanged;
            }

        #region hint text

        public static readonly DependencyProperty HintTextProperty = DependencyProperty.Register("HintText",
         typeof(Object), typeof(WindowWithButtons), new UIPropertyMetadata());

        public Object HintText
            {
            get { return ((Object)GetValue(HintTextProperty)); }
            set { SetValue(HintTextProperty, value); }
            }
        #endregion

        #region Buttons

        /// <summary>
        /// Buttons and PredefinedButtons share OnButtonsChanged, so assigning either one rebuilds
        /// the merged list.
        /// </summary>
        public static readonly DependencyProperty ButtonsProperty = DependencyProperty.Register("Buttons",
            typeof(ObservableCollection<System.Windows.Controls.Primitives.ButtonBase>), typeof(WindowWithButtons),
            new UIPropertyMetadata(OnButtonsChanged));

        public ObservableCollection<System.Windows.Controls.Primitives.ButtonBase> Buttons
            {
            get { return ((ObservableCollection<System.Windows.Controls.Primitives.ButtonBase>)GetValue(ButtonsProperty)); }
            private set { SetValue(ButtonsProperty, value); }
            }


        public static readonly DependencyProperty PredefinedButtonsProperty = DependencyProperty.Register("PredefinedButtons",
            typeof(PredefinedButtonId[]), typeof(WindowWithButtons),
            new UIPropertyMetadata(OnButtonsChanged));

        [TypeConverter(typeof(PredefinedButtonsConverter))]
        public PredefinedButtonId[] PredefinedButtons
            {
            get { return (PredefinedButtonId[])GetValue(PredefinedButtonsProperty); }
            set { SetValue(PredefinedButtonsProperty, value); }
            }

        /// <summary>
        /// Plain property, not a dependency property: it is read only while the buttons are
        /// rebuilt, so it must be set before PredefinedButtons for IsDefault to follow it.
        /// </summary>
        public PredefinedButtonId? DefaultPredefinedButton { get; set; }


        private static void OnButtonsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
            var dlg = (WindowWithButtons)d;
            dlg.UpdateInternalButtons();
            }


        void ButtonCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            {
            UpdateInternalButtons();
            }


        /// <summary>
        /// Example: one custom button in Buttons and PredefinedButtons set to UseButtons.OkCancel
        /// give InternalButtons as custom, Ok, Cancel, with InternalHasButtons true. With both
        /// empty or null the list is empty and the flag is false.
        /// </summary>
        void UpdateInternalButtons()
            {
            // Each rebuild starts empty and creates new predefined Button instances, so references
            // to earlier ones no longer match the displayed buttons.
            InternalButtons.Clear();

            // add custom buttons

            if (Buttons != null)
                {
                foreach (var b in Buttons)
                {
                    // Custom buttons tagged with an id act as predefined ones; removing the
                    // handler before adding it keeps exactly one, however often the list is
                    // rebuilt.
                    if (b.Tag is PredefinedButtonId)
                    {
                        b.Click -= OnPredefinedButtonClick;
                        b.Click += OnPredefinedButtonClick;
                    }
                    InternalButtons.Add(b);
                }
                }

            // create standard predifined buttons
            foreach (var b in CreateDefaultButtons())
                InternalButtons.Add(b);

            InternalHasButtons = (InternalButtons.Count > 0);
            }


        internal ObservableCollection<System.Windows.Controls.Primitives.ButtonBase> InternalButtons
            {
            get { return (ObservableCollection<System.Windows.Controls.Primitives.ButtonBase>)GetValue(InternalButtonsProperty); }
            private set { SetValue(InternalButtonsProperty, value); }
            }

        internal static readonly DependencyProperty InternalButtonsProperty = DependencyProperty.Register("InternalButtons",
            typeof(ObservableCollection<System.Windows.Controls.Primitives.ButtonBase>), typeof(WindowWithButtons));


        public bool InternalHasButtons
            {
            get { return (bool)GetValue(InternalHasButtonsProperty); }
            set { SetValue(InternalHasButtonsProperty, value); }
            }


        public static readonly DependencyProperty InternalHasButtonsProperty =
            DependencyProperty.Register("InternalHasButtons", typeof(bool), typeof(WindowWithButtons));


        /// <summary>
        /// Values are resource keys, not display text; an id with no entry here makes the indexer
        /// in CreateDefaultButtons throw KeyNotFoundException.
        /// </summary>
        private static Dictionary<PredefinedButtonId, string> defaultButtonTexts = new Dictionary<PredefinedButtonId, string> 
            {
            { PredefinedButtonId.Ok,        "Ellemex.Framework.UXLibrary.OK" },
            { PredefinedButtonId.Cancel,    "Ellemex.Framework.UXLibrary.Cancel" },
            { PredefinedButtonId.Retry,     "Ellemex.Framework.UXLibrary.Retry" },
            { PredefinedButtonId.Yes,       "Ellemex.Framework.UXLibrary.Yes" },
            { PredefinedButtonId.No,        "Ellemex.Framework.UXLibrary.No" },
            { PredefinedButtonId.Abort,     "Ellemex.Framework.UXLibrary.Abort" },
            { PredefinedButtonId.TryAgain,  "Ellemex.Framework.UXLibrary.TryAgain" },
            { PredefinedButtonId.Continue,  "Ellemex.Framework.UXLibrary.Continue" },
            { PredefinedButtonId.CLOSE,     "Ellemex.Framework.UXLibrary.Close" },
            };


        /// <summary>
        /// Iterator: buttons are created lazily as UpdateInternalButtons enumerates them, one per
        /// id in array order, so a repeated id gives two buttons.
        /// </summary>
        private IEnumerable<ButtonBase> CreateDefaultButtons()
            {
            if (PredefinedButtons != null)
                foreach (PredefinedButtonId id in PredefinedButtons)
                    {
                    var button = new Button();
                    button.Tag = id;
                    button.IsDefault = (id == DefaultPredefinedButton);
                    // Only the Cancel id is flagged IsCancel; IsDefault goes to the id equal to
                    // DefaultPredefinedButton, and to none when it is null.
                    button.IsCancel = (id == PredefinedButtonId.Cancel);

                    System.Windows.Controls.Button b=button;

                    b.Click += OnPredefinedButtonClick;

                     

                    // Content follows the resource with this key, so a resource dictionary
                    // supplies the caption and can change it while the window is open.
                    b.SetResourceReference(Button.ContentProperty, defaultButtonTexts[id]);

                    yield return b;
                    }
            }


        #endregion

        #region handle predefined buttons clicks

        /// <summary>
        /// The event is raised first, so its handlers still see the previous DialogResultPredefined
        /// and can update their own state before Close starts the Closing sequence.
        /// </summary>
        private void OnPredefinedButtonClick(object sender, RoutedEventArgs e)
            {
            var button = (Button)e.Source;
            var id = (PredefinedButtonId)button.Tag;
            RaisePredefinedButtonClickEvent(id);
            DialogResultPredefined = id;
            Close();
            }


        /// <summary>
        /// Null until a predefined button closes the window.
        /// </summary>
        public PredefinedButtonId? DialogResultPredefined { get; protected set; }


        /// <summary>
        /// ToolWindow and MessageBoxDlg subscribe through the CLR event below, whose add and remove
        /// wrap AddHandler and RemoveHandler.
        /// </summary>
        public static readonly RoutedEvent PredefinedButtonClickEvent = EventManager.RegisterRoutedEvent("PredefinedButtonClick", RoutingStrategy.Bubble, typeof(PredefinedButtonClickEventHandler), typeof(WindowWithButtons));

        public event PredefinedButtonClickEventHandler PredefinedButtonClick
            {
            add { AddHandler(PredefinedButtonClickEvent, value); }
            remove { RemoveHandler(PredefinedButtonClickEvent, value); }
            }


        private void RaisePredefinedButtonClickEvent(PredefinedButtonId id)
            {
            // The event source is this window, not the clicked button.
            var newEventArgs = new PredefinedButtonClickEventArgs(WindowWithButtons.PredefinedButtonClickEvent, this);
            newEventArgs.Button = id;
            RaiseEvent(newEventArgs);
            }

        #endregion
        }

    }
