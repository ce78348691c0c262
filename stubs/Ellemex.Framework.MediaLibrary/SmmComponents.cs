// Stand-in for the suite's media library, absent from the first commit: the shared media services
// (metadata store and provider, thumbnail providers, object-id path mapper) as the library reaches
// them. They are found through MEF in the suite's own assemblies (037, 038, 039, 040) beside this
// one, given the shared-data IPC channel (to listen and to broadcast); a service whose assembly is
// not there, or that cannot be made, is null. Shutdown lets go of them when the program ends.
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.Reflection;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.MediaLibrary
{
    public static class SmmComponents
    {
        private static readonly string[] serviceAssemblies =
        {
            "Ellemex.Framework.ObjectIdPathMapper",
            "Ellemex.Framework.GlobalMetadataStore",
            "Ellemex.Framework.GlobalMetadataProvider",
            "Ellemex.Framework.GlobalThumbnailProvider"
        };

        private static readonly Lazy<CompositionContainer> container = new Lazy<CompositionContainer>(CreateContainer);

        public static IGlobalThumbnailProvider GlobalThumbnailProvider
        {
            get { return Get<IGlobalThumbnailProvider>(); }
        }

        public static IGlobalStreamThumbnailProvider GlobalStreamThumbnailProvider
        {
            get { return Get<IGlobalStreamThumbnailProvider>(); }
        }

        internal static IGlobalMetadataProvider GlobalMetadataProvider
        {
            get { return Get<IGlobalMetadataProvider>(); }
        }

        internal static IObjectIdPathMapper ObjectIdPathMapper
        {
            get { return Get<IObjectIdPathMapper>(); }
        }

        private static T Get<T>() where T : class
        {
            try
            {
                return container.Value.GetExportedValueOrDefault<T>();
            }
            catch (CompositionException ex)
            {
                Trace.TraceWarning(typeof(T).Name + " is not available: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Lets go of the shared media services (the container that made them), if any were made.
        /// </summary>
        public static void Shutdown()
        {
            if (container.IsValueCreated)
                container.Value.Dispose();
        }

        private static CompositionContainer CreateContainer()
        {
            var catalog = new AggregateCatalog();
            foreach (var name in serviceAssemblies)
            {
                try
                {
                    catalog.Catalogs.Add(new AssemblyCatalog(Assembly.Load(name)));
                }
                catch (System.IO.IOException)
                {
                    // not deployed: its services stay unavailable
                }
            }
            var result = new CompositionContainer(catalog, true);
            var batch = new CompositionBatch();
            var ipc = new SimpleIpc(SimpleIpc.SharedDataStoreChannelId, 0);
            batch.AddExportedValue<ISimpleIpc>(ipc);
            batch.AddExportedValue<ISimpleBroadcast>(ipc);
            batch.AddExportedValue(SmmConfiguration.EllemexApplicationId, 0);
            batch.AddExportedValue(SmmConfiguration.PolicyParameters, default(PolicyParameters));
            result.Compose(batch);
            return result;
        }
    }
}
