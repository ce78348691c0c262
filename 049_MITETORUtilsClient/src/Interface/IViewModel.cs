/*
 * View model contract: property change events, disposal, view load and close hooks, plus error and
 * closed callbacks.
 */
using System;
using System.ComponentModel;

namespace MITETOR.Utils.Client.Interface
{
    public interface IViewModel : INotifyPropertyChanged, IDisposable
    {
        Action<string /*message*/, Exception /*error*/, bool> HandleError { get; set; }
        void ViewDidLoad();
        void ViewDidClose();

        Action DoWhenClosed { get; set; }
    }
}
