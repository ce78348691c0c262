/*
 * Merges Globals.xaml into the current application's resources once, when the running application
 * is not App. A marker entry keyed by this type prevents a second merge.
 */
using System.Diagnostics;
using System.Windows;

namespace Ellemex.Recode.Helper
{
    public static class DesignerSupport
    {
        public static void Initialize()
        {
            try
            {
                if((Application.Current is App) == false && Application.Current.Resources.Contains(typeof(DesignerSupport)) == false)
                {
                    Application.Current.Resources.Add(typeof(DesignerSupport), "Initialized");
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary()
                    {
                        Source = new System.Uri("pack://application:,,,/RecodeCore;component/Resources/Globals.xaml", System.UriKind.RelativeOrAbsolute)
                    });
                }
            }
            catch (System.Exception e)
            {
                // Failures are reported through Trace.Fail and then rethrown unchanged to the
                // caller.
                Trace.Fail(e.ToString());
                throw;
            }
        }
    }
}
