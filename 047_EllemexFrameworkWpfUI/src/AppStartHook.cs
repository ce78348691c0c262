using System;
using System.Collections.Generic;
using System.Windows;
using Ellemex.Framework.Toolkit;
using Ellemex.Framework.UXLibrary;
using Ellemex.Framework.UXLibrary.Helper.Bbcode;

namespace Ellemex.Framework.Wpf.UI
{
    /// <summary>
    /// The application entry point.
    /// </summary>
    /// <remarks>
    /// This code will be executed when the WPF application executes its startup routines.
    /// </remarks>
    internal class AppStartHook
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public AppStartHook()
        {
            Logger.Debug("Entered startup hook for Wpf.UI");

            
            // BindAll command bindings.
            HelpCommandBinding.BindAll();
            Logger.Debug("Registered global help command binding");

            // Without an EllemexApplication only the help binding is registered; links, preference
            // monitoring, logos and the branding check are all skipped.
            var application = EllemexApplication.Current;
            if (application != null)
            {
                
                // Add Bbcode web link styling support globally
                TagHandlers.RegisterDefaultHandler(new WeblinkFactory(application.OpenLicenseLink));
                Logger.Debug("Added license link to global BBCode handlers");

                if (application.EnableSystemPrefsEvents)
                {
                    Logger.Debug("Enabling system pref change monitoring");
                    // Add the SystemPrefChange once per AppDomain.
                    GlobalObjects.HighContrastModeRecognition = new SystemPrefsChange();
                }
                else
                {
                    Logger.Debug("Not enabling system pref change monitoring");
                }


                // The flavour logo is merged into the library dictionary before the branding check
                // runs.
                CreateFlavourResource(application.ApplicationPolicy);
                // Constructed only for its checks; it throws FrameworkException when a required
                // branding resource is missing, of the wrong type or unfrozen.
                new ApplicationSpecificsChecker();
            }
            else
            {
                Logger.Warn("EllemexApplication is not available");
            }

            Logger.Debug("Exited startup hook for Wpf.UI");
        }

        void CreateFlavourResource(IApplicationPolicy policy)
        {
            // Application "87" gets no flavour logo, so the Flavours dictionary is never loaded
            // for it.
            if (policy.GetApplicationId() == "87") // Ellemex Info Nugget
            {
                // no second logo
                return;
            }
            ResourceDictionary flavourDict = new ResourceDictionary { Source = new Uri("pack://application:,,,/Elterix.Wpf.UI;Component/Flavours.xaml") };
            object flavourGeometry = null;
            switch (policy.GetFlavour())
            {
            case ApplicationFlavour.Essentials:
                flavourGeometry = flavourDict["EllemexEssentialsFlavourGeometry"];
                break;
            case ApplicationFlavour.Trial:
                flavourGeometry = flavourDict["EllemexTrialFlavourGeometry"];
                break;
            case ApplicationFlavour.Lite:
                flavourGeometry = flavourDict["EllemexLiteFlavourGeometry"];
                break; 
            // Os, Experience and any unlisted flavour leave the geometry null, so no flavour entry
            // is added.
            case ApplicationFlavour.Os:
                break;
            case ApplicationFlavour.Experience:
                break;
            }
            if (flavourGeometry == null)
                return;
            ResourceDictionary globalDictFlavour = new ResourceDictionary();
            // Adding a new dictionary rather than writing into the hook's own dictionary keeps its
            // merged string resources unchanged.
            globalDictFlavour["Ellemex.Global.ApplicationFlavourGeometry"] = flavourGeometry;
            WpfUIGlobalDictionaryHook.Dictionary.MergedDictionaries.Add(globalDictFlavour);
        }
    }
}
