/*
 * Assembles the BurnAPI implementation of IBurnModel from three parts: a devices provider, an
 * action factory factory, and a compilation factory that is bound to an image recorder obtained
 * from that provider. Disposing releases only the devices provider, and only once.
 */
using System;
using Ellemex.Framework.Burn.ViewModel;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.Burn.BurnAPIModel
{
	public class BurnAPIBurnModel : IBurnModel, IDisposable
	{
		public BurnAPIBurnModel()
		{
			OpticalDevicesProvider = new BurnAPIOpticalDevicesProvider();
			ActionFactoryFactory = new BurnAPIActionFactoryFactory();
			// The provider must be created first, because the compilation factory receives an
			// image recorder that the provider creates from a null argument.
			CompilationFactory = new BurnAPICompilationFactory(OpticalDevicesProvider.CreateImageRecorder(null));
		}

		public OpticalDevicesProvider OpticalDevicesProvider { get; private set; }

		public IActionFactoryFactory ActionFactoryFactory { get; private set; }
		
		public ICompilationFactory CompilationFactory { get; private set; }
		
		#region IDisposable implementation
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			// The bDisposed flag makes repeated Dispose calls harmless.
			if (!bDisposed)
			{
				if (disposing)
				{
					ReleaseManagedResources();
				}

				ReleaseUnmanagedResources();
				bDisposed = true;
			}
		}

		private static void ReleaseUnmanagedResources()
		{
		}

		private void ReleaseManagedResources()
		{
			OpticalDevicesProvider.Dispose();
		}

		private bool bDisposed;
		#endregion IDisposable implementation
	}
}
