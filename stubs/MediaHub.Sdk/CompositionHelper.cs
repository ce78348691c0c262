// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// CompositionHelper: the application's one MEF composition. Default.Container is a
// CompositionContainer over an AggregateCatalog (Default.Catalog); the host creates it with
// CreateContainer, and EntryPointBase adds each loaded plug-in assembly to the catalog.

using System.ComponentModel.Composition.Hosting;

namespace Elnolin.Sdk
{
    public class CompositionHelper
    {
        private static readonly CompositionHelper defaultHelper = new CompositionHelper();

        private CompositionHelper()
        {
            CreateContainer(new AggregateCatalog());
        }

        public static CompositionHelper Default
        {
            get { return defaultHelper; }
        }

        public AggregateCatalog Catalog { get; private set; }

        public CompositionContainer Container { get; private set; }

        /// <summary>
        /// Replaces the composition by a thread-safe container over the given catalog.
        /// </summary>
        public void CreateContainer(AggregateCatalog catalog)
        {
            Catalog = catalog;
            Container = new CompositionContainer(catalog, true);
        }
    }
}
