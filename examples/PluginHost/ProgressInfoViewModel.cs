// Example host: its progress area (the IProgressInfoViewModel that the plug-ins' jobs add
// themselves to while they run). Jobs may come from any thread; the list changes on the UI thread.

using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Threading;
using Elnolin.Sdk.ViewModels;

namespace PluginHost
{
    [Export(typeof(IProgressInfoViewModel))]
    public class ProgressInfoViewModel : IProgressInfoViewModel
    {
        private readonly Dispatcher dispatcher = Application.Current.Dispatcher;
        private readonly ObservableCollection<IProgressInfo> items = new ObservableCollection<IProgressInfo>();

        public ObservableCollection<IProgressInfo> Items
        {
            get { return items; }
        }

        public void Add(IProgressInfo progressInfo)
        {
            dispatcher.BeginInvoke(new Action(() =>
            {
                if (!items.Contains(progressInfo))
                {
                    items.Add(progressInfo);
                }
            }));
        }

        public void Remove(IProgressInfo progressInfo)
        {
            dispatcher.BeginInvoke(new Action(() => items.Remove(progressInfo)));
        }
    }
}
