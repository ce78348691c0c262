// Stand-in for the suite's SMM configuration library (Ellemex.Framework.SmmAppConfig), absent from the
// first commit: the indexed folder settings of the consumer flavour, under their shared-data id and
// change message.
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.SmmAppConfig
{
    internal class ConsumerIndexedFolderSettings : IndexedFolderSettings
    {
        public ConsumerIndexedFolderSettings()
        {
            Id = SharedObjectId.IndexedFolderSettingsConsumer;
            ChangeMessageId = SimpleIpcMessage.SharedDataStoreIndexedFolderSettingsConsumerChanged;
        }

        public override IndexedFolderSettings Create()
        {
            return new ConsumerIndexedFolderSettings();
        }

        public override void Initialize()
        {
        }
    }
}
