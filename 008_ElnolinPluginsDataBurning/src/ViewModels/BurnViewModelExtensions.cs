/*
 * Extension helpers: Eject builds a new burn context over the shared burn model, points it at the
 * given device and starts its eject action; IsEmpty checks whether the compilation's root node has
 * subnodes.
 */
using System;
using Ellemex.Framework.Burn.ViewModel;
using EvdaZa.Extensions;
using Elnolin.Sdk.Burning;

namespace Elnolin.Plugins.DataBurning.ViewModels
{
	public static class BurnViewModelExtensions
	{
		public static void Eject(this OpticalDevice device)
		{
			if (device == null)
			{
				throw new ArgumentNullException("device");
			}

			var ctx = new BurnContext((IBurnModel)BurnApi.Model);
			// The target device is set before Start so that the eject action runs against this
			// device.
			ctx.TargetDevice = device;
			ctx.Actions.Eject.Start();
		}

		public static bool IsEmpty(this DataCompilationViewModel dataCompilationViewModel)
		{
			if (dataCompilationViewModel == null)
			{
				throw new ArgumentNullException("dataCompilationViewModel");
			}

			return dataCompilationViewModel.DataCompilation.RootNode.SubNodes.IsNullOrEmpty();
		}
	}
}
