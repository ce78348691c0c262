// Stand-in for the suite's SMM configuration library (Ellemex.Framework.SmmAppConfig), absent from the
// first commit: 043's shared indexed folder settings, over the settings of the consumer flavour.
using Ellemex.Framework.SmmBasics;

namespace Ellemex.Framework.SmmAppConfig
{
    internal class ConsumerSharedIndexedFolderSettings : SharedIndexedFolderSettings
    {
        public ConsumerSharedIndexedFolderSettings()
            : base(new IndexedFolderSettingsConsumer())
        {
        }
    }
}
