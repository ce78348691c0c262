// Stand-in for the suite's SMM configuration library (Ellemex.Framework.SmmAppConfig), absent from the
// first commit: the factory's coclass. The path mapper is the suite's own (040,
// Ellemex.Framework.ObjectIdPathMapper), found through MEF beside this assembly with the shared-data
// IPC channel; when it is not there the call fails like an unregistered COM class. The indexed folder
// settings are 043's shared settings of the consumer flavour, kept in the shared data store.
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.SmmAppConfig
{
    public class SmmAppConfigFactory : ISmmAppConfigFactory
    {
        private int ellemexApplicationId;
        private PolicyParameters policyParameters;
        private CompositionContainer container;
        private ISharedIndexedFolderSettings sharedIndexedFolderSettings;

        public void Init(int ellemexApplicationId, PolicyParameters policyParameters)
        {
            this.ellemexApplicationId = ellemexApplicationId;
            this.policyParameters = policyParameters;
        }

        public IObjectIdPathMapper GetObjectIdPathMapper()
        {
            IObjectIdPathMapper mapper = null;
            try
            {
                if (container == null)
                {
                    container = new CompositionContainer(new AssemblyCatalog(Assembly.Load("Ellemex.Framework.ObjectIdPathMapper")), true);
                    var batch = new CompositionBatch();
                    batch.AddExportedValue<ISimpleIpc>(new SimpleIpc(SimpleIpc.SharedDataStoreChannelId, ellemexApplicationId));
                    batch.AddExportedValue(SmmConfiguration.EllemexApplicationId, ellemexApplicationId);
                    batch.AddExportedValue(SmmConfiguration.PolicyParameters, policyParameters);
                    container.Compose(batch);
                }
                mapper = container.GetExportedValueOrDefault<IObjectIdPathMapper>();
            }
            catch (IOException)
            {
            }
            if (mapper == null)
                throw new COMException("The object id path mapper is not available.", unchecked((int)0x80040154));
            return mapper;
        }

        public ISharedIndexedFolderSettings GetSharedIndexedFolderSettings()
        {
            return sharedIndexedFolderSettings ?? (sharedIndexedFolderSettings = new ConsumerSharedIndexedFolderSettings());
        }
    }
}
