using System;

namespace Ellemex.Recode.Utilities
{
    /// <summary>
    /// A player registered as an AutoPlay handler of Windows.
    /// </summary>
    public class AutoPlayInfo
    {
        public AutoPlayInfo(string keyName, string description, string provider, string appFullPath)
        {
            KeyName = keyName;
            Description = description;
            Provider = provider;
            AppFullPath = appFullPath;
        }

        /// <summary>
        /// The name of the handler's registry key.
        /// </summary>
        public string KeyName { get; private set; }

        /// <summary>
        /// What the AutoPlay dialog shows for the handler.
        /// </summary>
        public string Description { get; private set; }

        public string Provider { get; private set; }

        /// <summary>
        /// The program the handler starts; empty when it cannot be found.
        /// </summary>
        public string AppFullPath { get; private set; }

        /// <summary>
        /// Whether the handler is a player of the suite.
        /// </summary>
        public bool IsEllemexPlayer()
        {
            return Contains(KeyName, "Kwik") || Contains(KeyName, "Ellemex") || Contains(Provider, "Ellemex");
        }

        private static bool Contains(string text, string part)
        {
            return text != null && text.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
