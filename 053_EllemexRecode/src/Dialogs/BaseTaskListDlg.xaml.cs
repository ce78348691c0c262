/*
 * Base dialog that lists tasks as clickable buttons and records the user's pick. It is built with
 * a data template resource key, and derived dialogs call AddButton once per task, reporting each
 * height factor to the TaskListVM data context. When the window closes, callers read SelectedTask,
 * or Aborted if the abort button was used. Properties set the abort button's caption and show or
 * hide a "never show again" checkbox.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Ellemex.Recode.ViewModels;
using Ellemex.Recode.Resources;

namespace Ellemex.Recode.Dialogs
{
    /// <summary>
    /// Interaction logic for BaseTaskListDlg.xaml
    /// </summary>

    public partial class BaseTaskListDlg
    {
        #region data variables
        private ButtonKind _buttonKind;
        private readonly TaskListVM _taskListViewModel;
		private string _dataTemplate;
        /// <summary>
        /// Stays null unless a task button was clicked.
        /// </summary>
        public object SelectedTask;        
        #endregion

        #region public Properties

        public int MaxTasks { get; set; }
        public bool Aborted {get; private set; }

        public bool UseRememberMySettings
        {
            get {return cbNeverShowMeAgain.Visibility == Visibility.Visible;}
            set {cbNeverShowMeAgain.Visibility = value ? Visibility.Visible : Visibility.Collapsed;}
	    }

        public bool RememberMySettings
        {
            // IsChecked is a nullable bool, so the cast throws if the checkbox is in its
            // indeterminate state.
            get {return (bool)cbNeverShowMeAgain.IsChecked;}
            set {cbNeverShowMeAgain.IsChecked = value;}
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public BaseTaskListDlg(string DataTemplate)
        {
            // The view model is the data context before InitializeComponent, so the XAML bindings
            // find it from the start.
            _taskListViewModel = new TaskListVM();
            DataContext = _taskListViewModel;

            InitializeComponent();

			_dataTemplate = DataTemplate;
            MaxTasks = 5;
            // The setter writes to btnAbort, so it must run after InitializeComponent.
            AbortButtonKind = ButtonKind.Cancel;

            UseRememberMySettings = false;
            RememberMySettings = false;

            Owner = Application.Current.MainWindow;
        }

        protected void AddButton(object content, int itemHeightFactor)
        {
            // A NaN height means automatic sizing, so the data template decides each button's
            // height.
            Button button = new Button {Height = double.NaN};
            button.Template = TryFindResource("contentOnlyButton") as ControlTemplate;
            // _dataTemplate is a resource key; if it is not found, the content uses default
            // presentation.
            button.ContentTemplate = TryFindResource(_dataTemplate) as System.Windows.DataTemplate;            
            button.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            button.Content = content;            
            button.Click += new RoutedEventHandler(OnTaskButtonClick);
            stackPanel.Children.Add(button);
            _taskListViewModel.AddedButtonInfo(itemHeightFactor);
        }

        private void OnAbort(object sender, RoutedEventArgs e)
        {
            Aborted = true;
        }

        private void OnTaskButtonClick(object sender, RoutedEventArgs e)
        {
            // Content is the object passed to AddButton, so callers get back their own task
            // object.
            SelectedTask = (sender as Button).Content;                        
            Close();
        }

        public ButtonKind AbortButtonKind
        {
            get {return _buttonKind;}
            set
            {
                _buttonKind = value;
                // Only Abort shows idsAbort; every other ButtonKind shows idsCancel.
                btnAbort.Content = StringLoader.LoadString(value == ButtonKind.Abort ? "idsAbort" : "idsCancel");
            }
        }
    }
}
