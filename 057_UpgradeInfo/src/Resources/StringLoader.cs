/*
 * Looks up a string resource by key in the running application and replaces the application name
 * placeholder with a fixed name.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;

namespace UpgradeInfo.Resources
{
    /// <summary>
    /// Loads strings from an application resources
    /// </summary>
    internal static class StringLoader
    {
        public static string LoadString(string key)
        {
            var application = Application.Current;
            if (application != null)
            {
                // Resources that are missing or not strings fall through, so the key itself comes
                // back as the text.
                var content = application.TryFindResource(key) as string;
                if (content != null)
                {
                    content = Regex.Replace(content, "\\[APPLICATION_NAME\\]", "Ellemex Kwik Media");

                    return content;
                }

                if (!Application.Current.IsInDesignMode())
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => { }));
                }
            }

            // With no current application, the key is returned unchanged.
            return key;
        }
    }
}
