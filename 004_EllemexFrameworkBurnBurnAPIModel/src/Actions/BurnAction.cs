using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Ellemex.Framework.Toolkit;
using Ellemex.Framework.Burn.ViewModel;




namespace Ellemex.Framework.Burn.BurnAPIModel.Actions
{





	/// <summary>
	///The class implenents everything that is needed to perform a burn action
	/// </summary>
	sealed internal class BurnAction : ActionCommon, IAction, IDisposable, IActionInternal
	{
		#region private members

		/// <summary>
		/// Temporary storage of the current compilation
		/// </summary>
		private ICompilation _cachedCompilation;
		/// <summary>
		/// burn process object to start a thread
		/// </summary>
		private BurnProcess _burnProcess;
		/// <summary>
		/// Reference to the Multi Burn Process data holder.
		/// </summary>
		private MultiActionManager _multiActionManager;
		/// <summary>
		/// saved target for multi burn compilations
		/// </summary>
		private OpticalDevice _originalTargetDevice;
		///<summary>
		///saved compilation for multi burn compilations
		///</summary>
		private ICompilation _originalCompilation;
		#endregion
		#region Constructors
		/// <summary>
		/// Initializing the member.
		/// </summary>
		/// <param name="context"></param>
		public BurnAction(BurnContext context)
			: base(context)
		{
			// Abort is only enabled after the burn thread has really started in Start; until then
			// the context must not offer an abort either.
			CanAbort = false;
			context.IsAbortable = false;

			// One manager per action; it queues the image, wait-for-disc and copy phases and is
			// reused by ProcessFinished to retry after wrong media.
			_multiActionManager = new MultiActionManager()
			{
				BurnContext = burnContext
			};


		}
		#endregion
		/// <summary>
		/// Set by Abort while the manager runs, so the next ReportAboutEndOfBurning skips the
		/// end-of-burn notification once and then clears the flag.
		/// </summary>
		private bool IsMultiActionManagerReporting = false;
		#region Public Methods
		#region Protected Abstract Methods
		/// <summary>
		/// Method to ensure the object is in the correct state to start a 
		/// burn process. 
		/// </summary>
		/// <remarks>
		/// Assumed is that we burn to the device selected.
		/// It is ensured that described preconditions are met before 
		/// the public method Start might return with no error.
		/// General Preconditions for starting a burn process.
		/// 1.) The cachedTargetDevice has selected media.
		/// 2.) No other action are run on the device.
		/// Preconditions for Image Recorder.
		/// 1.) The destinationImageFileName is empty and the given image
		///	file name, from the burn context, is valid and has a correct 
		///     ending. Specific ActionStartup method have to check if the 
		///	given image file already exist and if it should be overwritten.
		/// </remarks>
		/// <returns></returns>
		protected override bool CheckPrecondition(bool silent)
		{
			// Each failed check still calls ReactOnPreconditionResult, so the caller always gets
			// exactly one result per call.
			if (!base.CheckPrecondition(silent))
			{
				ReactOnPreconditionResult(false);
				return false;
			}

			// The compilation is cached here because Start, ProcessFinished and the multi-burn
			// path all read _cachedCompilation rather than the context.
			_cachedCompilation = burnContext.Compilation;

			if (_cachedCompilation == null)
			{
				if (!silent)
				{
					Logger.Warn("BurnAction.CheckPossibilityToStart", "No compilation given.");
				}
				ReactOnPreconditionResult(false);
				return false;
			}
			else
			{
				//For detailed check.
				if (! (_cachedCompilation.CanBurn(burnContext)) )
				{
					ReactOnPreconditionResult(false);
					return false;
				}
			}

			//OK, let the other logic do something different
			ReactOnPreconditionResult(true);
			return true;
		}
		#endregion
		/// <summary>
		/// Start the action.
		/// </summary>
		public override void StartMultiBurning(UInt32 count)
		{
			// A single copy goes through Start, which also covers the same-drive copy;
			// library-type failures become a CDWriteError result instead of escaping.
			if (1 == count)
			{
				try
				{
					Start();
				}
				catch (Exception ex)
				{
					// watch out: the whole .net framework is using hResults to check if an Exception is of a specific type even in cases that are supposed to be CLS-compliant (that's why they sometimes return wront objects in the 64bit all managed world)
					if (ex.IsIORelatedException() || ex.IsComException() || ex is InvalidOperationException || ex is ArgumentNullException)
					{
						// The end-of-burn report runs before LastError is set, so the user is
						// notified even when the context is missing.
						ReportAboutEndOfBurning();
						if (burnContext != null)
						{
							burnContext.LastError = new BurnContext.ActionFinishedArgs()
							{
								FinalResult = BurnError.CDWriteError,
							};
						}
					}
					else
					{
						// Any other exception type is rethrown unchanged to the caller.
						throw;
					}
				}
			}
			else
			{

				// Multi-copy runs only for copy compilations that pass the preconditions; anything
				// else returns silently without queuing work.
				if (!CheckPrecondition(false))
				{
					return;
				}
				if (_cachedCompilation as ICopyCompilation == null)
				{
					return;
				}
				Logger.Warn("BurnAction.StartMulti", "Starting a multi phase disc copy process!");

				var image_burn_work_item = new WorkItem()
				{
					Compilation = _cachedCompilation,
					TargetDevice = (_cachedCompilation as CopyCompilation).temporaryImageRecorder,
					Phase = MultiBurnProcessPhase.CreatingImage,
					ActionIdentifier = WorkItem.ActionId.Burn
				};

				var wait_for_disc_work_item = new WorkItem()
				{
					Compilation = _cachedCompilation,
					TargetDevice = cachedTargetDevice,
					TargetMediaTypes = _cachedCompilation.SupportedMediaTypes,
					Phase = MultiBurnProcessPhase.WaitingForUserInteraction,
					ActionIdentifier = WorkItem.ActionId.EjectAndWaitForDisc
				};

				var copy_image_burn_work_item = new WorkItem()
				{
					// the cast as copy compilation is safe because we just checked with _cachedCompilation as ICopyCompilation which means _cachedCompilation is not null and it inherits from ICopyCompilation
					Compilation = (_cachedCompilation as CopyCompilation).temporaryImageCompilation,
					TargetDevice = cachedTargetDevice,
					TemporaryImageCompilationFileName = (_cachedCompilation as CopyCompilation).CopyOverImageFileName,
					Phase = MultiBurnProcessPhase.WritingToTargetRecorder,
					ActionIdentifier = WorkItem.ActionId.Burn
				};

				// set up work queue
				_multiActionManager.AddWorkItem(image_burn_work_item);
				// A disc change is only needed first when the source disc sits in the target
				// drive; with separate drives the copy starts straight after imaging.
				if ((_cachedCompilation as ICopyCompilation).SourceDrive == cachedTargetDevice)
				{
					_multiActionManager.AddWorkItem(wait_for_disc_work_item);
				}
				_multiActionManager.AddWorkItem(copy_image_burn_work_item);
				// Pre-decrement means count copies in all: count 3 adds the first burn above plus
				// two more wait-and-burn pairs here.
				while (0 < --count)
				{
					_multiActionManager.AddWorkItemMultiBurn(wait_for_disc_work_item);
					_multiActionManager.AddWorkItemMultiBurn(copy_image_burn_work_item);
				}
				_multiActionManager.Start();
			}
		}

		public override void Start()
		{
			// Device and compilation are re-read from the context on every start, so changes made
			// between runs take effect.
			cachedTargetDevice = burnContext.TargetDevice;

			_cachedCompilation = burnContext.Compilation;

			// Same source and target drive cannot be read and written at once, so the disc is
			// first imaged, then the user swaps discs, then the image is burned.
			if (_cachedCompilation as ICopyCompilation != null && (_cachedCompilation as ICopyCompilation).SourceDrive == cachedTargetDevice)
			{
				Logger.Warn("BurnAction.Start", "Source and target device are the same!"
					+ "Starting a multi phase disc copy process!");

				// The originals are kept because the work items retarget the action to the
				// temporary image recorder and image compilation.
				_originalTargetDevice = cachedTargetDevice;
				_originalCompilation = _cachedCompilation;
				var image_burn_work_item = new WorkItem()
				{
					Compilation = _cachedCompilation,
					TargetDevice = (_cachedCompilation as CopyCompilation).temporaryImageRecorder,
					Phase = MultiBurnProcessPhase.CreatingImage,
					ActionIdentifier = WorkItem.ActionId.Burn
				};

				var wait_for_disc_work_item = new WorkItem()
				{
					Compilation = _cachedCompilation,
					TargetDevice = cachedTargetDevice,
					TargetMediaTypes = _cachedCompilation.SupportedMediaTypes,
					Phase = MultiBurnProcessPhase.WaitingForUserInteraction,
					ActionIdentifier = WorkItem.ActionId.EjectAndWaitForDisc
				};

				var copy_image_burn_work_item = new WorkItem()
				{
					// the cast as copy compilation is safe because we just checked with _cachedCompilation as ICopyCompilation which means _cachedCompilation is not null and it inherits from ICopyCompilation
					Compilation = (_cachedCompilation as CopyCompilation).temporaryImageCompilation,
					TargetDevice = cachedTargetDevice,
					TemporaryImageCompilationFileName = (_cachedCompilation as CopyCompilation).CopyOverImageFileName,
					Phase = MultiBurnProcessPhase.WritingToTargetRecorder,
					ActionIdentifier = WorkItem.ActionId.Burn
				};

				// set up work queue
				_multiActionManager.AddWorkItem(image_burn_work_item);
				_multiActionManager.AddWorkItem(wait_for_disc_work_item);
				_multiActionManager.AddWorkItem(copy_image_burn_work_item);
				_multiActionManager.Start();

				return;
			}

			try
			{
				// The checks run in this order: copy protection and random-access rewrite first,
				// then the context claims the action, then the CD-RW check, which relies on
				// ProcessFinished.
				CheckPossibilityToStart();


				if (IsAACSCopyProtected())
				{
					return;
				}

				if (!CheckRewritingPosibilityForRandomAccessMedia())
				{
					return;
				}

				// After this succeeds the context has a current action, which the catch below
				// relies on to report ActionFailed.
				if (!burnContext.ActionStarting(this))
				{
					throw new InvalidOperationException("Cannot start new action");
				}
				if (AreEraseAndBurnRestartedForNonFinalizedCDRW())
				{
					return;
				}

				// ok, we can burn with this object!
				// check for special preconditions


				if (cachedTargetDevice.IsImageRecorder)
				{
					// IsImageRecorder alone does not guarantee the type, so the cast is checked
					// before the file name is used.
					if ((cachedTargetDevice as ImageRecorder) == null)
					{
						Logger.Error("ImageCompilation.BurnCompilation", "Used recorder seems not to be a valid Image Recorder!");
						throw new InvalidOperationException("Used recorder seems not to be a valid Image Recorder!");
					}
					ImageRecorder imageRecorder = cachedTargetDevice as ImageRecorder;
					// A file name already on the recorder is kept; otherwise the context's name is
					// required, and Done clears it again after the run.
					if (string.IsNullOrEmpty(imageRecorder.DestinationImageFileName))
					{
						string imageName = burnContext.ImageRecorderFileName;
						if (string.IsNullOrEmpty(imageName))
						{
							throw new InvalidOperationException("A valid Image File name has to be given for the image recorder.");
						}
						imageRecorder.DestinationImageFileName = imageName;
					}
				}

				_burnProcess = new BurnProcess(burnContext, this);

				try
				{
					((AbstractCompilation)_cachedCompilation).BurnCompilation(cachedTargetDevice, ref _burnProcess);
					_burnProcess.StartThread();
				}
				catch (COMException)
				{
					Logger.Error("BurnContext.Burn.COM", "COM Error during start of the burn process.");
					throw;
				}
				catch (ArgumentNullException)
				{
					Logger.Error("BurnContext.Burn.ArgumentNullException", "Invalid argument given!");
					throw;
				}
				catch (InvalidOperationException)
				{
					Logger.Error("BurnContext.Burn.InvalidOperationException", "Invalid operation!");
					throw;
				}

				// These flags are set only after the thread has started, so a failed start never
				// leaves the action marked as running.
				CanAbort = true;
				IsRunning = true;

				burnContext.IsAbortable = true;
				burnContext.ActionRuns(this);
			}
			catch (Exception)
			{
				// On any failure the half-built process is disposed and all running and abortable
				// flags are reset before rethrowing.
				if (_burnProcess != null)
				{
					_burnProcess.Dispose();
				}
				_burnProcess = null;
				CanAbort = false;
				IsRunning = false;
				burnContext.IsAbortable = false;
				// if starting has failed and current action has already been set, set the failed state
				if (burnContext.CurrentAction != null)
				{
					burnContext.ActionFailed(this);
				}
				throw;
			}
		}
		/// <summary>
		/// Returns true when the burn must not start: a sequential rewritable disc with a real file
		/// system whose session is still open is reported as DiscNotEmpty, and
		/// ProcessFinished may then offer erasing.
		/// </summary>
		private bool AreEraseAndBurnRestartedForNonFinalizedCDRW()
		{
			// If the CD-RW media is non-finalized or erased or non-empty in different sense then random rewritable rewriting should not be allowed.
			if (cachedTargetDevice.CurrentDiscInDrive != null && DiscType.Rewritable == cachedTargetDevice.CurrentDiscInDrive.CurrentDiscType &&
				(LogicalFormatType.Empty != cachedTargetDevice.CurrentDiscInDrive.LogicalFormatType) && (LogicalFormatType.Unknown != cachedTargetDevice.CurrentDiscInDrive.LogicalFormatType)
				&& (SessionStatus.SessionClosedDiscClosed != cachedTargetDevice.CurrentDiscInDrive.SessionStatus))
			{
				burnContext.LastError = new BurnContext.ActionFinishedArgs()
				{
					FinalResult = BurnError.DiscNotEmpty
				};
				// Passing false sends the run through the retry logic in ProcessFinished.
				ProcessFinished(false);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Check if the compilation should be aborted because rewritig is not possible.
		/// </summary>
		/// <returns></returns>
		/// <remarks>Do only call this method if the action will proceed in wothwhile condition.</remarks>
		/// <returns>true if rewritting can proceed</returns>
		private bool CheckRewritingPosibilityForRandomAccessMedia()
		{
			// Only random-access rewritable discs that already hold a known file system need the
			// user's consent; everything else proceeds.
			if (cachedTargetDevice.CurrentDiscInDrive == null || cachedTargetDevice.CurrentDiscInDrive.CurrentDiscType != DiscType.RandomAccessMedia)
			{
				return true;
			}
			if (cachedTargetDevice.CurrentDiscInDrive.LogicalFormatType == LogicalFormatType.Empty || cachedTargetDevice.CurrentDiscInDrive.LogicalFormatType == LogicalFormatType.Unknown)
			{
				return true;
			}
			// lock the tray just to be on safe side 
			(cachedTargetDevice as BurnAPIDevice).AssosiatedBurnEngineDeviceHandle.LockTray(true);
			// The tray stays locked while the user is asked, so the disc cannot change during the
			// question.
			object userInteractionData = null;
			UserInteractionReturnType returnType = burnContext.OnUserInteraction(UserInteractionInputType.EraseNonEmptyTargetMedium, ref userInteractionData);
			(cachedTargetDevice as BurnAPIDevice).AssosiatedBurnEngineDeviceHandle.LockTray(false);
			// Cancel or a failed dialog lets the burn continue; any other answer stops the job
			// with a user-abort result.
			if (returnType == UserInteractionReturnType.Cancel || returnType == UserInteractionReturnType.ErrorFailed)
			{
				return true;
			}

			// A running manager is stopped and reports the end itself; otherwise the end is
			// reported here.
			if (_multiActionManager.ManagerState == System.Threading.ThreadState.Running)
			{
				_multiActionManager.Stop();
			}
			else
			{
				ReportAboutEndOfBurning();
			}

			burnContext.LastError = new ViewModel.BurnContext.ActionFinishedArgs()
			{
				FinalResult = ViewModel.BurnError.CDWriteRewriteUserAbort
			};
			return false;
		}

		/// <summary>
		/// Checks for some copy protection types and exits if one misses lesser minimum requirements we want to have.
		/// </summary>
		/// <returns>True if compilation should be cancelled because of copy protection.</returns>
		private bool IsAACSCopyProtected()
		{
			if (!(_cachedCompilation is ICopyCompilation))
			{
				return false;
			}
			OpticalDevice sourceDrive = (_cachedCompilation as ICopyCompilation).SourceDrive;
			// A detected copy protection on the source disc ends the job with
			// ErrorSourceDiscCopyProtected before anything is burned.
			if (sourceDrive.CurrentDiscInDrive != null && sourceDrive.CurrentDiscInDrive.CopyProtection != CopyProtectionStatus.NoCopyProtection
				&& sourceDrive.CurrentDiscInDrive.CopyProtection != CopyProtectionStatus.CopyProtectionStatusNotAvailable)
			{
				if (_multiActionManager.ManagerState == System.Threading.ThreadState.Running)
				{
					_multiActionManager.Stop();
				}
				else
				{
					ReportAboutEndOfBurning();
				}

				burnContext.LastError = new ViewModel.BurnContext.ActionFinishedArgs()
				{
					FinalResult = ViewModel.BurnError.ErrorSourceDiscCopyProtected
				};
				return true;
			}
			return false;
		}

		/// <summary>
		/// Abort a burn process.
		/// </summary>
		public override void Abort()
		{
			// While waiting for a disc no burn process exists, so stopping the manager is the
			// whole abort.
			if (_multiActionManager != null && MultiBurnProcessPhase.WaitingForUserInteraction == burnContext.MultiBurnProcessPhase)
			{
				_multiActionManager.Stop();
				return;
			}
			if (!IsRunning)
			{
				throw new InvalidOperationException("Action not started yet.");
			}
			if (_burnProcess == null)
			{
				throw new InvalidOperationException("Invalid internal state.");
			}
			try
			{
				// The manager will report the end itself, so the action's own end report is
				// suppressed once.
				if (_multiActionManager != null && _multiActionManager.ManagerState == System.Threading.ThreadState.Running)
				{
					IsMultiActionManagerReporting = true;
				}
				_burnProcess.Abort();
				CanAbort = false;
				burnContext.MultiBurnProcessPhase = MultiBurnProcessPhase.Aborting;
			}
			catch (NullReferenceException)
			{
				Logger.Warn("BurnAction.Abort",
					"Could not abort Burn process --> NullReferenceException");
				throw;
			}
			catch (COMException)
			{
				Logger.Warn("BurnAction.Abort",
					"Could not abort Burn process --> COMException");
				throw;
			}
		}
		#endregion
		#region IAction Members

		public ActionType ActionType
		{
			get { return ActionType.Burn; }
		}

		/// <summary>
		/// Resets progress before a run; this is refused while the action runs.
		/// </summary>
		public void Prepare()
		{
			if (IsRunning)
			{
				Logger.Warn("It is not allowed to call Prepare on an already running action!");
				throw new InvalidOperationException("It is not allowed to call Prepare on an already running action!");
			}
			burnContext.BurnProgress = 0;
			Logger.Test("Burn action:  Prepare has been called");
		}

		public void Done()
		{
			if (IsRunning)
			{
				Logger.Warn("It is not allowed to mark a process as done, while it is still running!");
				throw new InvalidOperationException("It is not allowed to mark a process as done, while it is still running!");
			}
			// The recorder's file name is cleared so the next image run must take a new name from
			// the context.
			if (cachedTargetDevice.IsImageRecorder)
			{
				ImageRecorder imageRecorder = cachedTargetDevice as ImageRecorder;
				imageRecorder.DestinationImageFileName = "";
			}
			burnContext.BurnProgress = 0;
			burnContext.CurrentBurnPhase = BurnPhase.BurnPhase_Undefined;
			burnContext.CurrentSubBurnPhase = SubBurnPhase.SubBurnPhase_Undefined;
			burnContext.CurrentRecorderBufferState = new BurnContext.RecorderBufferState();
			burnContext.TransferItem = "";
			burnContext.TransferSpeed = 0;
			burnContext.IsAbortable = false;
			burnContext.CurrentAction = null;
			if (_burnProcess != null)
			{
				_burnProcess.Dispose();
				_burnProcess = null;
				IsRunning = false;
				CanAbort = false;
			}
			Logger.Test("Burn action has been marked as done!");
		}

		/// <summary>
		/// Called when a burn ends; on failure with automatic user interaction it may queue a
		/// wait-for-disc or erase step plus a new burn instead of failing.
		/// </summary>
		public void ProcessFinished(bool successfully)
		{
			CanAbort = false;
			IsRunning = false;

			burnContext.IsAbortable = false;

			if (successfully)
			{
				burnContext.ActionSucceeded(this);
				ReportAboutEndOfBurning();
			}
			else
			{
				if (burnContext.AutomaticUserInteractionOnWrongMedia)
				{
					Logger.Debug("BurnAction.ProcessFinished", "Wrong media type found!"
						+ "Starting the wait for disc process!");

					WorkItem erasing = null;
					WorkItem wait_for_disc_work_item = null;

					// Each case either sets erasing or wait_for_disc_work_item for a retry, or
					// leaves both null, which marks the action as failed.
					switch (burnContext.LastError.FinalResult)
					{
						case BurnError.MediumNotPresent:
						case BurnError.CDWriteMediaRewritable:
							// do not use LockTray :(

							// We are not updating drive info, so this only works in cases where the media is still inserted properly, 
							// and a wrong CD-RW is inserted when we're about to burn to CD-R and wasn't erased yet (or ejected and 
							// reinserted after the erasing before the burning has started)
							if ((cachedTargetDevice.CurrentDiscInDrive != null) && (cachedTargetDevice.CurrentDiscInDrive.CurrentMediaType == MediaType.MT_CD_RW))
							{
								// A CD-RW in the drive is handled like a non-finalized disc, so
								// the erase path is tried first.
								Logger.Warn("BurnAction.ProcessFinished", "Try to erase CD-RW");

								// no break:  let's try to erase the disc first, then burn it
								goto case BurnError.DiscNotEmpty;
							}
							if (BurnError.CDWriteMediaRewritable == burnContext.LastError.FinalResult)
							{
								object valuemissingdisc = new BurnContext.WaitForMediaInfo()
								{
									DetectedMediaType = cachedTargetDevice.CurrentDiscInDrive.CurrentMediaType,
									ExpectedMediaTypes = _cachedCompilation.SupportedMediaTypes,
									ReasonForWait = burnContext.LastError.FinalResult
								};
								burnContext.OnUserInteraction(UserInteractionInputType.WaitForMedia, ref valuemissingdisc);
							}
							// wait for disc with current types, the user might put correct media into the loaded device
							// (but the difference is that getting the media out of the device is not considered an error (it is waiting 
							// for a disc) instead of the opposite (it is waiting for requested disc until it is ejected)
							// so this is a new work item that'll be added to the queue
							wait_for_disc_work_item = new WorkItem()
							{
								Compilation = _cachedCompilation,
								TargetDevice = cachedTargetDevice,
								TargetMediaTypes = _cachedCompilation.SupportedMediaTypes,
								Phase = MultiBurnProcessPhase.WaitingForUserInteraction,
								ActionIdentifier = WorkItem.ActionId.EjectAndWaitForDisc
							};
							break;
						case BurnError.DiscNotEmpty:
							// Multi-session data discs are appended to, so they are never offered
							// for erasing.
							IDataCompilation dataCompilation = _cachedCompilation as IDataCompilation;
							if (dataCompilation != null && dataCompilation.IsMultiSession)
							{
								break;
							}
							// check the free space on the media
							OpticalMedia inserted = cachedTargetDevice.CurrentDiscInDrive;
							if (inserted != null && inserted.IsEraseable)
							{
								// first check if the available capacity is even enough
								var available_medialib = inserted.Capacity.blankDataDiscCapacity; // blankDataDiscCapacity is _usre_ data only, not lead in / lead out or anything else
								int required_medialib = 0; // required sectors so that the content of the media can be stored

								// Sizes are compared in sectors: for example 400000 required
								// against 359846 blank sectors is too little, so erasing is
								// pointless and the user is asked for other media.
								_cachedCompilation.GetSize(out required_medialib);
								if (required_medialib > available_medialib.Sectors)
								{
									var old_cause = burnContext.LastError.FinalErrorReport;
									burnContext.LastError = new BurnContext.ActionFinishedArgs()
									{
										FinalErrorReport = "KM BurnAPIModel: capacity of erasable target disc is too low (thus no need to erase)\n\tsource sectors["
															+ required_medialib + "]\n\ttarget sectors[" + available_medialib.Sectors + "]\nOriginal report for DiscNotEmpty:\n"
															+ old_cause,
										FinalResult = BurnError.DiscTooSmallForCompilation
									};
									// The old error report is kept inside the new one so the
									// original cause is not lost.
									goto case BurnError.DiscTooSmallForCompilation;
								}

								(cachedTargetDevice as BurnAPIDevice).AssosiatedBurnEngineDeviceHandle.LockTray(true);
								object userInteractionData = null;
								UserInteractionReturnType returnType = burnContext.OnUserInteraction(UserInteractionInputType.EraseNonEmptyTargetMedium, ref userInteractionData);
								(cachedTargetDevice as BurnAPIDevice).AssosiatedBurnEngineDeviceHandle.LockTray(false);

								// Erasing is queued only on Cancel or ErrorFailed; every other
								// answer ends the job as a user abort.
								if (returnType == UserInteractionReturnType.Cancel || returnType == UserInteractionReturnType.ErrorFailed)
								{
									erasing = new WorkItem()
									{
										Compilation = _cachedCompilation,
										TargetDevice = cachedTargetDevice,
										Phase = MultiBurnProcessPhase.EraseNonEmptyTarget,
										ActionIdentifier = WorkItem.ActionId.Erase
									};
								}
								else
								{
									if (_multiActionManager.ManagerState == System.Threading.ThreadState.Running)
									{
										_multiActionManager.Stop();
									}
									burnContext.LastError.FinalResult = BurnError.CDWriteRewriteUserAbort;
								}
							}
							break;
						case BurnError.DiscTooSmallForCompilation:
						case BurnError.CDWriteWaitForMedia:
							// This assumes a disc is still in the drive, since its media type is
							// read without a null check.
							object value = new BurnContext.WaitForMediaInfo()
							{
								DetectedMediaType = cachedTargetDevice.CurrentDiscInDrive.CurrentMediaType,
								ExpectedMediaTypes = _cachedCompilation.SupportedMediaTypes,
								ReasonForWait = burnContext.LastError.FinalResult
							};
							burnContext.OnUserInteraction(UserInteractionInputType.WaitForMedia, ref value);

							// wait for disc with current types
							wait_for_disc_work_item = new WorkItem()
							{
								Compilation = _cachedCompilation,
								TargetDevice = cachedTargetDevice,
								Phase = MultiBurnProcessPhase.WaitingForUserInteraction,
								ActionIdentifier = WorkItem.ActionId.EjectAndWaitForDisc
							};
							break;
						case BurnError.CDWriteErrorDuringJobExecution:
						case BurnError.ErrorSourceDiscCopyProtected:
						case BurnError.Unexpected:
						case BurnError.MultiTrack:
						case BurnError.RecorderBufferUnderrunError:
							Logger.Warn("BurnAction.ProcessFinished", "Error Occured!");
							if (_multiActionManager.ManagerState == System.Threading.ThreadState.Running)
							{
								_multiActionManager.Stop();
							}
							break;
						case BurnError.CDWriteRewriteUserAbort:
							Logger.Warn("BurnAction.ProcessFinished", "Aborted!");
							if (_multiActionManager.ManagerState == System.Threading.ThreadState.Running)
							{
								_multiActionManager.Stop();
							}
							burnContext.MultiBurnProcessPhase = MultiBurnProcessPhase.Undefined;
							break;
						//no user interaction
						default:

							Logger.Warn("BurnAction.ProcessFinished", "Wrong media type found!"
						+ "AutomaticUserInteractionOnWrongMedia is turned on, BUT the" +
						"problem can not be solved here automatically!");
							if (_multiActionManager.ManagerState == System.Threading.ThreadState.Running)
							{
								_multiActionManager.Stop();
							}
							break;
					}

					if (erasing != null)
					{
						var burning = new WorkItem()
						{
							Compilation = _cachedCompilation,
							TargetDevice = cachedTargetDevice,
							Phase = MultiBurnProcessPhase.WritingToTargetRecorder,
							ActionIdentifier = WorkItem.ActionId.Burn
						};
						// The failed attempt is marked succeeded because the queued erase or wait
						// step followed by a burn takes over the job.
						burnContext.ActionSucceeded(this);
						_multiActionManager.AddWorkItem(erasing);
						_multiActionManager.AddWorkItem(burning);
						// The manager is started only when idle; if it already runs, the new items
						// just join its queue.
						if (_multiActionManager.ManagerState != System.Threading.ThreadState.Running)
						{
							_multiActionManager.Start();
						}
					}
					else if (wait_for_disc_work_item != null)
					{
						var burning = new WorkItem()
						{
							Compilation = _cachedCompilation,
							TargetDevice = cachedTargetDevice,
							Phase = MultiBurnProcessPhase.WritingToTargetRecorder,
							ActionIdentifier = WorkItem.ActionId.Burn
						};
						burnContext.ActionSucceeded(this);
						_multiActionManager.AddWorkItem(wait_for_disc_work_item);
						_multiActionManager.AddWorkItem(burning);
						if (_multiActionManager.ManagerState != System.Threading.ThreadState.Running)
						{
							_multiActionManager.Start();
						}
					}
					else
					{
						// we couldn't solve the problem! (or we didn't even try to)
						Logger.Warn("BurnAction.ProcessFinished", "AutomaticUserInteractionOnWrongMedia"
							+ "has been enabled BUT the problem can not be solved with"
							+ "user interaction!");
						burnContext.ActionFailed(this);
						ReportAboutEndOfBurning();
					}
				}
				else
				{
					burnContext.ActionFailed(this);
					ReportAboutEndOfBurning();
				}
			}
		}

		private void ReportAboutEndOfBurning()
		{
			// The end is reported only when no manager is active, since a running manager reports
			// at its own end.
			if (System.Threading.ThreadState.Stopped == _multiActionManager.ManagerState ||
				System.Threading.ThreadState.Unstarted == _multiActionManager.ManagerState)
			{
				if (!IsMultiActionManagerReporting)
				{
					object userInteractionData = null;
					burnContext.OnUserInteraction(UserInteractionInputType.EndOfBurning, ref userInteractionData);
				}
			}
			IsMultiActionManagerReporting = false;
		}

		/// <summary>
		/// Finds the next bigger media type supported by the current drive from the given HashSet
		/// </summary>
		/// <param name="current"></param>
		/// <param name="supported"></param>
		/// <returns></returns>
		private MediaType CheckForNextBiggerMediaType(MediaType current, HashSet<MediaType> supported)
		{
			MediaType result = MediaType.MT_UNKNOWN;
			MediaType next_possible_result = MediaType.MT_UNKNOWN;
			// Media types are grouped by hundreds of their enum value; group 3 is taken as the
			// largest, so nothing bigger exists.
			int transition = current.GetHashCode() / 100;
			// current media type is the max possible: no need to continue
			if (transition == 3)
			{
				return result;
			}
			foreach (MediaType media_type in supported)
			{
				transition++;
				if (media_type != MediaType.MT_ANY)
				{
					int current_transition = current.GetHashCode() / 100;
					while (transition != current_transition)
					{
						transition++;
						if (transition == 4)
						{
							break;
						}
					}
				}
				switch (transition)
				{
					case 2:
						next_possible_result = MediaType.MT_DVD_ANY;
						break;
					case 3:
						next_possible_result = MediaType.MT_CD_ANY;
						break;
					default:
						next_possible_result = MediaType.MT_UNKNOWN;
						break;
				}
				//only use it, if the MediaType hash code is smaller than the current best one or it is the 
				// first one
				if (next_possible_result != MediaType.MT_UNKNOWN &&
					next_possible_result.GetHashCode() < result.GetHashCode())
				{
					result = next_possible_result;
				}
			}


			return result;
		}
		#endregion

		#region Inherited Methods
		private static void ReleaseUnmanagedResources()
		{
			// no own unmanaged resources to release
		}

		private void ReleaseManagedResources()
		{
			if (_multiActionManager != null)
			{
				_multiActionManager.Dispose();
			}
			if (_burnProcess != null)
			{
				_burnProcess.Dispose();
				_burnProcess = null;
				IsRunning = false;
				CanAbort = false;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// The base class is disposed first, then the manager and any burn process when
			// disposing is true.
			base.Dispose(disposing);
			if (disposing)
			{
				ReleaseManagedResources();
			}
			// don't forget to release unmanaged resources as well:
			ReleaseUnmanagedResources();
		}
		#endregion
	}
}
