// Example host: a page of its options dialog, followed by the extensions that the plug-ins export
// for it (IOptionsDialog controls exported under the page's name, each made afresh for the
// dialog). The page is its own data context, so the dialog applies or reverts it, and with it the
// page's own model and every extension.

using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Elnolin.Sdk;
using Elnolin.Sdk.ViewModels;

namespace PluginHost
{
    public abstract class ExtendedOptionTab : OptionTab, IOptionsDialog
    {
        private readonly List<IOptionsDialog> pages = new List<IOptionsDialog>();

        protected ExtendedOptionTab(string name, FrameworkElement ownContent, IOptionsDialog ownPage)
        {
            var panel = new StackPanel();
            if (ownContent != null)
            {
                panel.Children.Add(ownContent);
                pages.Add(ownPage);
            }

            var extensions = new ContractBasedImportDefinition(name, AttributedModelServices.GetTypeIdentity(typeof(IOptionsDialog)),
                                                               null, ImportCardinality.ZeroOrMore, false, false, CreationPolicy.NonShared);
            foreach (var extension in CompositionHelper.Default.Container.GetExports(extensions).Select(export => (IOptionsDialog)export.Value))
            {
                panel.Children.Add((UIElement)extension);
                pages.Add(extension);
            }

            Content = new ScrollViewer { Content = panel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            DataContext = this;
        }

        public void Apply()
        {
            pages.ForEach(page => page.Apply());
        }

        public void Revert()
        {
            pages.ForEach(page => page.Revert());
        }
    }
}
