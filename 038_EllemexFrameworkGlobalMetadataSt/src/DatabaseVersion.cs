using System;

namespace Ellemex.Framework.GlobalMetadataStore
{
    /// <summary>
    /// One database structure version: the embedded script that creates it on top of the previous
    /// version and the action run after the script.
    /// </summary>
    internal class DatabaseVersion
    {
        public Version Version { get; set; }

        public string SetupScriptResource { get; set; }

        public Action<IDataStorageAdapter, Version> CustomSetupAction { get; set; }
    }
}
