using System.Runtime.CompilerServices;

// The SMM configuration library builds the shared indexed folder settings over the internal IndexedFolderSettingsConsumer.
[assembly: InternalsVisibleTo("Ellemex.Framework.SmmAppConfig")]
