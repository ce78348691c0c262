using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Helper;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// A target a DVD job can write to (a folder, an ISO image, a disc), as the target list shows it.
    /// </summary>
    public class Target
    {
        public Target(TargetType id)
        {
            ID = id;
        }

        public TargetType ID { get; private set; }

        public override string ToString()
        {
            return ID.GetLocalizedDescription();
        }
    }
}
