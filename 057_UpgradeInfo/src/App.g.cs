#pragma warning disable 1591

namespace UpgradeInfo {
    
    
    /// <summary>
    /// App
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public class App : System.Windows.Application, System.Windows.Markup.IComponentConnector {
        
        private bool _contentLoaded;

        public App() {
            this.InitializeComponent();
            this.Resources.Add("CollapsedInNonHighContrast", System.Windows.Visibility.Collapsed);
        }

        /// <summary>
        /// Returns the given <see cref="System.Globalization.CultureInfo"/> if the application supports it;
        /// otherwise a supported culture is chosen from its Parent.
        /// </summary>
        private static global::System.Globalization.CultureInfo GetEffectiveCultureInfo(global::System.Globalization.CultureInfo cultureInfo) {
            switch (cultureInfo.Name.ToUpperInvariant()) {
                case "CS-CZ":
                case "DA-DK":
                case "DE-DE":
                case "EL-GR":
                case "EN-US":
                case "ES-ES":
                case "FI-FI":
                case "FR-FR":
                case "HU-HU":
                case "IT-IT":
                case "JA-JP":
                case "KO-KR":
                case "NB-NO":
                case "NL-NL":
                case "PL-PL":
                case "PT-BR":
                case "PT-PT":
                case "RU-RU":
                case "SV-SE":
                case "TH-TH":
                case "TR-TR":
                case "ZH-CN":
                case "ZH-TW":
                    return cultureInfo;
                case "ZH-HK":
                    return new global::System.Globalization.CultureInfo("zh-TW");
            }
            return GetEffectiveCultureInfoByParent(cultureInfo.Parent);
        }
        
        /// <summary>
        /// Returns a <seealso cref="System.Globalization.CultureInfo"/> using the provided argument's Parent.  "en-US" will be
        /// returned instead if Parent cannot be matched to a language that the application supports; "neutral" Parents
        /// will be mapped to the dominant region for that Parent.
        /// </summary>
        private static global::System.Globalization.CultureInfo GetEffectiveCultureInfoByParent(global::System.Globalization.CultureInfo cultureInfo) {
            switch (cultureInfo.Name) {
                case "de":
                    return new global::System.Globalization.CultureInfo("de-DE");
                case "es":
                    return new global::System.Globalization.CultureInfo("es-ES");
                case "fr":
                    return new global::System.Globalization.CultureInfo("fr-FR");
                case "it":
                    return new global::System.Globalization.CultureInfo("it-IT");
                case "nl":
                    return new global::System.Globalization.CultureInfo("nl-NL");
                case "pt":
                    return new global::System.Globalization.CultureInfo("pt-PT");
                case "zh":
                    return new global::System.Globalization.CultureInfo("zh-CN");
            }
            return new global::System.Globalization.CultureInfo("en-US");
        }
        
        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [global::System.STAThreadAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public static int Main() {
            global::System.Threading.Thread thread = global::System.Threading.Thread.CurrentThread;
            thread.CurrentCulture = GetEffectiveCultureInfo(global::System.Globalization.CultureInfo.CurrentCulture);
            thread.CurrentUICulture = GetEffectiveCultureInfo(global::System.Globalization.CultureInfo.CurrentUICulture);
            UpgradeInfo.App app = new UpgradeInfo.App();
            return app.Run();
        }
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            #line 1 "..\..\..\App.xaml"
            this.StartupUri = new System.Uri("MainWindow.xaml", System.UriKind.Relative);
            
            #line default
            #line hidden
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/UpgradeInfo;component/app.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\App.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
