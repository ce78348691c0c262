// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// CatalogHelper: the MEF catalog of one assembly (all its exported parts).

using System.ComponentModel.Composition.Hosting;
using System.Reflection;

namespace Elnolin.Sdk
{
    public static class CatalogHelper
    {
        public static AssemblyCatalog GetAssemblyCatalog(Assembly assembly)
        {
            return new AssemblyCatalog(assembly);
        }
    }
}
