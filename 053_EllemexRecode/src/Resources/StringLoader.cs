using System.Windows;

namespace Ellemex.Recode.Resources
{
    /// <summary>
    /// Loads the user interface strings by their ids ("ids…") from the application's resources.
    /// </summary>
    public static class StringLoader
    {
        /// <summary>
        /// The string resource with the given id; the id itself when there is no application or no
        /// string table holds it, so a missing text shows up as its id.
        /// </summary>
        public static string LoadString(string id)
        {
            var application = Application.Current;
            if (application != null && id != null)
            {
                var content = application.TryFindResource(id) as string;
                if (content != null)
                {
                    return content;
                }
            }
            return id;
        }
    }
}
