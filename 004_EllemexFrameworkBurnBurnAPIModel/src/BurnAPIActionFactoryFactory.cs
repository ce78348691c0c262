using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.BurnAPIModel
{
    /// <summary>
    /// Creates one action factory, and with it one set of actions, per burn context.
    /// </summary>
    class BurnAPIActionFactoryFactory : IActionFactoryFactory
    {
        public IActionFactory CreateActionFactory(BurnContext context)
        {
            return new BurnAPIActionFactory(context);
        }
    }
}
