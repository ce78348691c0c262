// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// MainViewModel (Elnolin.ViewModels): the host application's main view model (exported by the
// host). GoToAppStoreCommand switches the main area to the App Store's view.

using System.ComponentModel.Composition;
using System.Windows.Input;
using Elnolin.Sdk;
using Elnolin.Sdk.ViewModels;
using EvdaZa;

namespace Elnolin.ViewModels
{
    [Export]
    public class MainViewModel
    {
        public ICommand GoToAppStoreCommand
        {
            get
            {
                return new GenericCommand
                {
                    ExecuteCallback = e =>
                    {
                        var main = CompositionHelper.Default.Container.GetExportedValueOrDefault<IMainViewModel>();
                        if (main != null)
                        {
                            main.TrySelectOverview("AppStore.AppStoreViewModel");
                        }
                    }
                };
            }
        }
    }
}
