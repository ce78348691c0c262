// Stand-in for the suite's SMM configuration library (Ellemex.Framework.SmmAppConfig), absent from the
// first commit: the factory of the shared media services an application is configured with.
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.SmmAppConfig
{
    public interface ISmmAppConfigFactory
    {
        void Init(int ellemexApplicationId, PolicyParameters policyParameters);

        IObjectIdPathMapper GetObjectIdPathMapper();

        ISharedIndexedFolderSettings GetSharedIndexedFolderSettings();
    }
}
