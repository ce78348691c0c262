// Stand-in for the suite's SMM configuration library (Ellemex.Framework.SmmAppConfig), absent from the
// first commit: the builder of an application's composition container for the shared media services.
// The services are the suite's own (037 metadata provider, 038 metadata store, 039 thumbnail provider,
// 040 path mapper), found through MEF in their assemblies beside this one; an assembly that is not
// there leaves its services out. The container also holds the shared-data IPC channel (also as the
// broadcast-only ISimpleBroadcast), the application id, the policy parameters and the consumer
// flavour of the shared indexed folder settings.
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Reflection;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.SmmAppConfig
{
    public class SmmDependencyBuilder
    {
        private static readonly string[] serviceAssemblies =
        {
            "Ellemex.Framework.ObjectIdPathMapper",
            "Ellemex.Framework.GlobalMetadataStore",
            "Ellemex.Framework.GlobalMetadataProvider",
            "Ellemex.Framework.GlobalThumbnailProvider"
        };

        public CompositionContainer CreateCompositionContainer(int ellemexApplicationId, PolicyParameters policyParameters)
        {
            var catalog = new AggregateCatalog();
            foreach (var name in serviceAssemblies)
            {
                try
                {
                    catalog.Catalogs.Add(new AssemblyCatalog(Assembly.Load(name)));
                }
                catch (IOException)
                {
                    // not deployed: its services stay out of the container
                }
            }
            var container = new CompositionContainer(catalog, true);
            var batch = new CompositionBatch();
            var ipc = new SimpleIpc(SimpleIpc.SharedDataStoreChannelId, ellemexApplicationId);
            batch.AddExportedValue<ISimpleIpc>(ipc);
            batch.AddExportedValue<ISimpleBroadcast>(ipc);
            batch.AddExportedValue(SmmConfiguration.EllemexApplicationId, ellemexApplicationId);
            batch.AddExportedValue(SmmConfiguration.PolicyParameters, policyParameters);
            batch.AddExportedValue<ISharedIndexedFolderSettings>(new ConsumerSharedIndexedFolderSettings());
            container.Compose(batch);
            return container;
        }
    }
}
