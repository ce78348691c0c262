using System;
using System.Collections.ObjectModel;

namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// The drives the burn model found. The model fills and updates this collection; code that
	/// changes it locks on the provider, as BurnEngine does while reading it.
	/// </summary>
	public abstract class OpticalDevicesProvider : ObservableCollection<OpticalDevice>, IDisposable
	{
		/// <summary>
		/// Creates an image recorder that is not in the collection, with the given image
		/// compilation mounted if it is not null. The caller disposes it.
		/// </summary>
		public abstract OpticalDevice CreateImageRecorder(ICompilation imageCompilation);

		public abstract void Dispose();
	}
}
