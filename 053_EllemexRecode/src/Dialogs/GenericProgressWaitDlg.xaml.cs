/*
 * Modal wait dialog that runs an IProgressedOperation on a background thread once the window has
 * loaded. It closes itself when the operation's Start returns. It is its own data context,
 * exposing the title, message and an abort command to the XAML.
 */
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Ellemex.Recode.Helper;
using CommonContracts;

namespace Ellemex.Recode.Dialogs
{
    /// <summary>
    /// Interaction logic for GenericProgressWaitDlg.xaml
    /// </summary>
    public partial class GenericProgressWaitDlg 
    {
        public IProgressedOperation ProgressedOperation { get; private set; }
        public string Message {get;private set;}

        public GenericProgressWaitDlg(IProgressedOperation progressedOperation, string title, string message)
        {
            InitializeComponent();

            Message = message;
            Title = title;

            ProgressedOperation = progressedOperation;            

            Owner = Application.Current.MainWindow;
            DataContext = this;

            Loaded += ContentAnalisysWaitDlg_Loaded;
        }

        void ContentAnalisysWaitDlg_Loaded(object sender, RoutedEventArgs e)
        {
            // With no operation, nothing runs and the dialog stays open until closed some other
            // way.
            if (ProgressedOperation != null)
            {
                Thread t = new Thread(() =>
                    {
                        //blocking call
                        ProgressedOperation.Start();

                        // Close must run on the UI thread that owns the window; BeginInvoke queues
                        // it there without blocking the worker.
                        Dispatcher.BeginInvoke(new System.Action(() =>
                        {
                            Close();
                        }));
                    });
                t.Start();
            }
        }

        public ICommand AbortOperationCommand
        {
            get
            {
                // Each read builds a new command, which forwards to Abort on the running
                // operation.
                return new RelayCommand(param =>
                {
                    ProgressedOperation.Abort();
                }       );
            }
        }

		
    }
}
