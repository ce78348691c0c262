// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// StringLoader: the plug-ins' localized texts. The id is looked up in the application's (merged)
// resources, where each plug-in's EntryPoint merges its string dictionary; without an
// application, or when no dictionary holds the id, the id itself is given back.

using System.Windows;

namespace Elnolin.Sdk.Resources
{
    public static class StringLoader
    {
        public static string LoadString(string id)
        {
            var application = Application.Current;
            if (application != null)
            {
                var text = application.TryFindResource(id) as string;
                if (text != null)
                {
                    return text;
                }
            }

            return id;
        }
    }
}
