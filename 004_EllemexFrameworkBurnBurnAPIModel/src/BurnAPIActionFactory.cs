/*
 * Creates the burn, erase and eject actions once, when the factory is built, all from the same
 * BurnContext, and exposes them as IAction properties that only the factory sets.
 */
using Ellemex.Framework.Burn.ViewModel;
using Ellemex.Framework.Burn.BurnAPIModel.Actions;

namespace Ellemex.Framework.Burn.BurnAPIModel
{
    class BurnAPIActionFactory : IActionFactory
    {
        public BurnAPIActionFactory(BurnContext context)
        {
            Burn = new BurnAction(context);
            Erase = new EraseAction(context);
            Eject = new EjectAction(context);
        }

        public IAction Burn
        {
            get;
            private set;
        }

        public IAction Erase
        {
            get;
            private set;
        }

        public IAction Eject
        {
            get;
            private set;
        }
    }
}
