// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// BurnApi: the application's one burn model and burn engine. Model is the suite's burn model
// (004's BurnAPIBurnModel, over the BurnAPI engine: here 004's stand-in with its virtual
// recorder and the image recorder), Engine the Burn.ViewModel facade over it. Both are made on first use, on the thread
// that first asks (the UI thread: the model reads its drives through that thread's dispatcher).

using Ellemex.Framework.Burn.BurnAPIModel;
using Ellemex.Framework.Burn.ViewModel;

namespace Elnolin.Sdk.Burning
{
    public static class BurnApi
    {
        private static readonly object SyncRoot = new object();
        private static IBurnModel model;
        private static BurnEngine engine;

        public static IBurnModel Model
        {
            get
            {
                lock (SyncRoot)
                {
                    return model ?? (model = new BurnAPIBurnModel());
                }
            }
        }

        public static BurnEngine Engine
        {
            get
            {
                lock (SyncRoot)
                {
                    return engine ?? (engine = new BurnEngine(Model));
                }
            }
        }
    }
}
