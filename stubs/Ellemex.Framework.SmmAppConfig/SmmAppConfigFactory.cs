// Stand-in for the suite's SMM configuration library (Ellemex.Framework.SmmAppConfig), absent from the
// first commit: the factory's coclass. The path mapper is the suite's own (040,
// Ellemex.Framework.ObjectIdPathMapper), found in the container SmmDependencyBuilder builds for the
// application; when it is not there the call fails like an unregistered COM class. The indexed folder
// settings are 043's shared settings of the consumer flavour, kept in the shared data store.
using System.ComponentModel.Composition.Hosting;
using System.Runtime.InteropServices;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.SmmAppConfig
{
    public class SmmAppConfigFactory : ISmmAppConfigFactory
    {
        private int ellemexApplicationId;
        private PolicyParameters policyParameters;
        private CompositionContainer container;

        public void Init(int ellemexApplicationId, PolicyParameters policyParameters)
        {
            this.ellemexApplicationId = ellemexApplicationId;
            this.policyParameters = policyParameters;
        }

        public IObjectIdPathMapper GetObjectIdPathMapper()
        {
            if (container == null)
                container = new SmmDependencyBuilder().CreateCompositionContainer(ellemexApplicationId, policyParameters);
            IObjectIdPathMapper mapper = container.GetExportedValueOrDefault<IObjectIdPathMapper>();
            if (mapper == null)
                throw new COMException("The object id path mapper is not available.", unchecked((int)0x80040154));
            return mapper;
        }

        public ISharedIndexedFolderSettings GetSharedIndexedFolderSettings()
        {
            return new ConsumerSharedIndexedFolderSettings();
        }
    }
}
