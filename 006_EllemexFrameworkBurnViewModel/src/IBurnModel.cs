/*
 * The root model BurnEngine reads: the device collection, plus factories for actions and
 * compilations.
 */
using System;

namespace Ellemex.Framework.Burn.ViewModel
{
	public interface IBurnModel : IDisposable
	{
		OpticalDevicesProvider OpticalDevicesProvider { get; }
		IActionFactoryFactory ActionFactoryFactory { get; }
		ICompilationFactory CompilationFactory { get; }
	}
}
