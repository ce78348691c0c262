/*
 * Initializer with no parent initializers that, after the base merging step, puts
 * Globals.Dictionary first among the application's merged dictionaries.
 */
using System;

using System.Windows;

using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.UXLibrary
{
    /// <summary>
    /// Plugin class.
    /// </summary>
    public class UxLibraryInitializer : EllemexWpfInitializerBase
    {
        /// <summary>
        /// An empty array, so no other initializer is required before this one.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<Lazy<IEllemexWpfInitializer>> Parents
        { get { return new Lazy<IEllemexWpfInitializer>[0]; } }
        
        protected override void OnMergeGlobalDictionaries()
        {
            base.OnMergeGlobalDictionaries();
            
            // Application.Current must exist here. At index 0, any later merged dictionary
            // defining the same key takes precedence over this one.
            Application.Current.Resources.MergedDictionaries.Insert(0, Globals.Dictionary);
        }
    }
}
