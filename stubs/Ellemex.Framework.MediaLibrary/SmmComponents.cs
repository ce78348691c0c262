// Stand-in for the suite's media library, absent from the first commit: the shared media services
// (metadata store and provider, thumbnail providers, object-id path mapper) as the library reaches
// them. They are found in the composition container that SmmDependencyBuilder (the SMM configuration
// library) builds over the suite's own assemblies (037, 038, 039, 040); a service whose assembly is
// not there, or that cannot be made, is null. Shutdown lets go of them when the program ends.
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using Ellemex.Framework.SmmAppConfig;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.MediaLibrary
{
    public static class SmmComponents
    {
        private static readonly Lazy<CompositionContainer> container = new Lazy<CompositionContainer>(() => new SmmDependencyBuilder().CreateCompositionContainer(0, default(PolicyParameters)));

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
    }
}
