/*
 * Drives the update-required dialog: UpdateCommand runs WebUpdateManager.Update on a thread-pool
 * worker, records the outcome in DidUpdate and then closes the window passed as the command
 * parameter.
 */
using System;
using System.Threading;
using System.Windows.Input;
using System.Windows.Threading;
using MITETOR.Utils.Client.Interface;
using MITETOR.Utils.Client.Tools;
using MITETOR.Utils.Client.Abstract;
using MITETOR.WebCommunity.Export.ViewModel.Interfaces;
using MITETOR.WebCommunity.Core.Interfaces;
using MITETOR.StringResources;

namespace MITETOR.WebCommunity.Export.ViewModel
{
  public class UpdateViewModel : ViewModelBase, IUpdateViewModel
  {
    #region Private datamembers

    private string _message;
    private ICommand _updateCommand;

    private IWebUpdateManager WebUpdateManager { get; set; }
    #endregion

    #region Public properties

    public UpdateViewModel(IWebUpdateManager webUpdateManager)
    {
      WebUpdateManager = webUpdateManager;
      Message = Strings.IDS_COMMON_UPDATE_REQUIRED;
      DidUpdate = false;
    }

    public bool DidUpdate { get; set; }

    public string Message
    {
      get
      {
        return _message;
      }
      private set
      {
        if (_message == value) return;
        _message = value;
        OnPropertyChanged("Message");
      }
    }

    public ICommand UpdateCommand
    {
      get
      {
        if (_updateCommand == null)
        {
          _updateCommand = new RelayCommand(DoUpdate);
        }
        return _updateCommand;
      }
    }

    #endregion

    #region Private methods

    /// <summary>
    /// The command parameter must be the IWindow being shown; it gets a wait cursor here and is
    /// closed once the update ends, whether the update succeeded or threw.
    /// </summary>
    private void DoUpdate(object obj)
    {
      Message = Strings.IDS_COMMON_UPDATE_PROGRESS;
      (obj as IWindow).Cursor = System.Windows.Input.Cursors.Wait;

      ThreadPool.QueueUserWorkItem(x =>
      {
        try
        {
          WebUpdateManager.Update();
          // DidUpdate is set before the close is queued, so code that reads it after the window
          // closes sees the outcome; any exception leaves it false.
          DidUpdate = true;
        }
        catch (Exception)
        {
          DidUpdate = false;
        }
        // The close is dispatched through MainThread instead of running on the worker thread.
        MainThread.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
        {
          (obj as IWindow).Close();
        }));
      });
    }
    #endregion
  }
}
