/*
 * Exposes a WPF no-match dialog to COM: a native controller is registered through Init, and the
 * view relays the director's yes and no button events to that controller. Each button handler
 * notifies the controller on the construction thread, then closes the view on the main thread.
 * When the director reports the view closed, Cleanup clears Director, so an instance can be shown
 * only once.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;

using MITETOR.MetaDataWPF.Data;
using MITETOR.Utils.Client.Abstract;
using MITETOR.Utils.Client.Interface;
using MITETOR.MetaDataWPF.Interface;

namespace MITETOR.MetaDataWPF.Interop
{
	[Guid("48CE6977-B24E-4319-8364-29928D9A9D6D")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class NoCdMatchView : BaseWPFDialog<INoMatchDirector>, MITETORMetaDataLib.INOSMDNoCdMatchView
	{
		/// <summary>
		/// Set only through Init; while it is null, button presses are ignored.
		/// </summary>
		private MITETORMetaDataLib.INOSMDNoCdMatchController ExternalController { get; set; }

		#region Constructor

		public NoCdMatchView(INoMatchDirector director)
			: base(director)
		{
			base.Director.YesButtonPressed += () => { FireYesButtonPressed(); };
			base.Director.NoButtonPressed += () => { FireNoButtonPressed(); };
			// Assigned rather than added, so it replaces any close callback already on the
			// director.
			base.Director.ViewDidClose = () => { Cleanup(); };
		}

		#endregion

		#region Protected Method

		protected override void DoShowDialog(bool isModal)
		{
			// Director is null only after Cleanup has run.
			if (Director == null)
			{
				throw new InvalidOperationException("Once the view has been closed it can't be shown again. Create a new instance of NoCdMatchView");
			}

			PerformInMainThread(() =>
									{
										this.Director.ComposeView(true, Owner);

									}, true);
		}

		#endregion

		#region INOSMDNoCdMatchView Methods
		public void Init(MITETORMetaDataLib.INOSMDNoCdMatchController pController)
		{
			// The controller is stored on the main thread.
			PerformInMainThread(() => { ExternalController = pController; }, true);
		}
		#endregion

		#region Private Methods

		private void FireYesButtonPressed()
		{
			if (ExternalController == null)
				return;

			PerformInConstructionThread(() =>
											{
												ExternalController.SubmitButtonPressed(this);

												PerformInMainThread(() =>
																		{
																			// The null check under objDirectorLock covers a view
																			// that was closed and cleaned up before this
																			// callback runs, since Cleanup clears Director under
																			// the same lock.
																			lock (objDirectorLock)
																			{
																				if (base.Director != null)
																				{
																					base.Director.CloseView();
																				}
																			}
																		}, false);

											}, false);


		}

		private void FireNoButtonPressed()
		{
			if (ExternalController == null)
				return;

			PerformInConstructionThread(() =>
											{
												ExternalController.CancelButtonPressed(this);

												PerformInMainThread(() =>
																		{
																			lock (objDirectorLock)
																			{
																				if (base.Director != null)
																				{
																					base.Director.CloseView();
																				}
																			}
																		}, false);

											}, false);


		}

		private void Cleanup()
		{
			base.Director.YesButtonPressed -= () => { FireYesButtonPressed(); };
			base.Director.NoButtonPressed -= () => { FireNoButtonPressed(); };

			lock (objDirectorLock)
			{
				// Taking the lock here means a pending close callback sees either the live
				// director or null, never a director being torn down mid-call.
				base.Director = null;
			}
		}

		#endregion
	}
}
