namespace Elnolin.StartPage.OptionTabs
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Windows;
    using System.Windows.Controls;
    using Elnolin.Sdk.Attributes;
    using Elnolin.Sdk.Helper;
    using Elnolin.Sdk.Resources;
    using Elnolin.Sdk.ViewModels;
    using Elnolin.StartPage.Properties;

	/// <summary>
	/// Interaction logic for StartPageOptionTabExtension.xaml
	/// </summary>
	[ExportOptionTabExtension("GeneralOptionTab", 500)]
    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public class StartPageOptionTabExtension : System.Windows.Controls.UserControl, IOptionsDialog, System.Windows.Markup.IComponentConnector
    {
        private readonly ICoreSettings coreSettings;

        private bool _contentLoaded;

        [ImportingConstructor]
        public StartPageOptionTabExtension(ICoreSettings coreSettings)
        {
            this.coreSettings = coreSettings;
            IsSkipStartPageChecked = !coreSettings.ShowStartPage;
            IsShowFacesInStartPageChecked = Settings.Default.ShowFacesOnStartPage;
            this.InitializeComponent();
        }

        public static readonly DependencyProperty IsShowFacesInStartPageCheckedProperty = DependencyProperty.Register(
            "IsShowFacesInStartPageChecked", typeof(bool), typeof(StartPageOptionTabExtension));

        public bool IsShowFacesInStartPageChecked
        {
            get
            {
                return (bool)GetValue(IsShowFacesInStartPageCheckedProperty);
            }
            set
            {
                SetValue(IsShowFacesInStartPageCheckedProperty, value);
            }
        }

        public static readonly DependencyProperty IsSkipStartPageCheckedProperty = DependencyProperty.Register(
            "IsSkipStartPageChecked", typeof(bool), typeof(StartPageOptionTabExtension));

        public bool IsSkipStartPageChecked
        {
            get
            {
                return (bool)GetValue(IsSkipStartPageCheckedProperty);
            }
            set
            {
                SetValue(IsSkipStartPageCheckedProperty, value);
            }
        }

        public void Apply()
        {
            coreSettings.ShowStartPage = !IsSkipStartPageChecked;
            Settings.Default.ShowFacesOnStartPage = IsShowFacesInStartPageChecked;
            Settings.Default.Save();
        }

        public void Revert()
        {
            IsSkipStartPageChecked = !coreSettings.ShowStartPage;
            IsShowFacesInStartPageChecked = Settings.Default.ShowFacesOnStartPage;
        }

		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/StartPage;component/optiontabs/startpageoptiontabextension.xaml", System.UriKind.Relative);
            
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
