using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.BurnAPIModel
{
    internal class UnitTestBurnModel
        : IBurnModel, System.IDisposable
    {
        // To detect redundant calls
        private bool bDisposed;

        #region Constructors

        public UnitTestBurnModel()
        {
            OpticalDevicesProvider = new BurnAPIOpticalDevicesProvider(new object());
            ActionFactoryFactory = new BurnAPIActionFactoryFactory();
            CompilationFactory = new BurnAPICompilationFactory(null);
        }

        #endregion

        #region IBurnModel


        public OpticalDevicesProvider OpticalDevicesProvider { get; private set; }

        public IActionFactoryFactory ActionFactoryFactory { get; private set; }

        public ICompilationFactory CompilationFactory { get; private set; }


        #region Dispose

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) below.
            Dispose(true);

            System.GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Only Dispose() calls this, always with true.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!bDisposed)
            {
                if (disposing)
                {
                    // dispose managed resources
                    ReleaseManagedResources();
                }

                // free native resources if there are any.
                ReleaseUnmanagedResources();

                // Set only after cleanup succeeds, so repeated Dispose calls do nothing, but a
                // throw during cleanup leaves it false and a later Dispose retries.
                bDisposed = true;
            }
        }

        /// <summary>
        /// ReleaseUnmanagedResources
        /// </summary>
        private static void ReleaseUnmanagedResources()
        {
        }

        /// <summary>
        /// ReleaseManagedResources
        /// </summary>
        private void ReleaseManagedResources()
        {
            // The two factories are not released here.
            OpticalDevicesProvider.Dispose();
        }

        #endregion

        #endregion
    }
}
