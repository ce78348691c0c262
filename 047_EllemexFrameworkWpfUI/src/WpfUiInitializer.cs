using System;
using System.Collections.Generic;
using System.Windows;
using Ellemex.Framework.Toolkit;
using Ellemex.Framework.UXLibrary;

namespace Ellemex.Framework.Wpf.UI
{
    /// <summary>
    /// Class for initializing the application and adding definitions to the app-global
    /// resource dictionary.
    /// </summary>
    public class WpfUiInitializer : EllemexWpfInitializerBase
    {
        /// <summary>Return parent initializers.</summary>
        protected override IEnumerable<Lazy<IEllemexWpfInitializer>> Parents
        {
            get
            {
                // Lazy lets the base class decide when, and whether, the UXLibrary parent
                // initializer is created.
                return new[] { new Lazy<IEllemexWpfInitializer>(() => { return new UxLibraryInitializer(); }) };
            }
        }

        /// <summary>Called to merge global resource dictionaries.</summary>
        protected override void OnMergeGlobalDictionaries()
        {
            base.OnMergeGlobalDictionaries();

            // Inserting at index 0 gives this dictionary the lowest priority among merged
            // dictionaries, so later merges and the application's own entries override its keys.
            Application.Current.Resources.MergedDictionaries.Insert(0, WpfUIGlobalDictionaryHook.Dictionary);
        }

        /// <summary>Called for initialization.</summary>
        protected override void OnStartupImpl()
        {
            base.OnStartupImpl();

            // Base startup runs first so parent initializers have completed before the hook reads
            // the application and its policy.
            new AppStartHook();
        }

        /// <summary>Called for de-initialization.</summary>
        protected override void OnExitImpl()
        {
            base.OnExitImpl();

            new AppExitHook();
        }
    }
}
