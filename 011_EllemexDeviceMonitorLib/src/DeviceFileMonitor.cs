/*
 * Batches file-change events from the shared DeviceWatcher and delivers them to subscribers in
 * groups on a WPF dispatcher thread. Each incoming event is merged into a dictionary keyed by
 * path, under a lock because events arrive on other threads. Each event also restarts a
 * half-second timer. On each tick the batch is filtered, .tmp files are dropped, and the rest is
 * raised as one FileChanged event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Windows.Threading;
using System.IO;
using EvdaZa;
using Ellemex.Framework.SmmBasics;
using DeviceConnectorLib;


namespace Ellemex.DeviceMonitorLib
{
	public class DeviceFileMonitorEventArgs : EventArgs
	{
		public DeviceFileMonitorEventArgs(IEnumerable<FileChangedEventArgs> args)
		{
			this.DeviceFileChangedEventArgs = args;
		}
		public IEnumerable<FileChangedEventArgs> DeviceFileChangedEventArgs
		{
			get;
			private set;
		}
	}

	public class DeviceFileMonitor
	{
		public event EventHandler<DeviceFileMonitorEventArgs> FileChanged;
		private DispatcherTimer timer;
		static readonly PathComparer pathComparer = new PathComparer();
		private Dictionary<string, FileChangedEventArgs> accumulatedChanges
			= new Dictionary<string, FileChangedEventArgs>(pathComparer);
		private readonly object accumulatedChangesLock = new object();

		public DeviceFileMonitor(Dispatcher dispatcher)
		{
			// Ticks run on the given dispatcher's thread at ApplicationIdle priority, so delivery
			// waits for higher-priority work on that thread.
			this.timer = new DispatcherTimer(
				TimeSpan.FromSeconds(0.5), DispatcherPriority.ApplicationIdle,
				this.timer_Tick, dispatcher);

			DeviceWatcher.Instance.FileChanged += deviceFileMonitor_ItemsChanged;
		}

		/// <summary>
		/// Merge rules per path: a CREATE replaces a non-CREATE entry and is dropped if a CREATE is
		/// already there; a RENAME is dropped if any entry exists; DELETE or WRITE_CLOSE replaces a
		/// CREATE and is dropped otherwise. For example, CREATE then WRITE_CLOSE leaves
		/// WRITE_CLOSE, while WRITE_CLOSE then DELETE keeps WRITE_CLOSE.
		/// </summary>
		void deviceFileMonitor_ItemsChanged(object sender, FileChangedEventArgs e)
		{
			try
			{
				lock (accumulatedChangesLock)
				{
					// Stopping here and starting in finally restarts the interval on every event,
					// early returns included, so a burst is reported once, half a second after its
					// last event.
					this.timer.Stop();
					FileChangedEventArgs existingArgs = null;
					switch (e.FileState)
					{
						case NMDevS_EVENT_TYPE.NMDevS_ET_FILE_CREATE:
							if (accumulatedChanges.TryGetValue(e.FilePath, out existingArgs))
							{
								if (existingArgs.FileState != NMDevS_EVENT_TYPE.NMDevS_ET_FILE_CREATE)
									accumulatedChanges.Remove(e.FilePath);
								else
									return;
							}

							break;
						case NMDevS_EVENT_TYPE.NMDevS_ET_FILE_RENAME:
							if (accumulatedChanges.TryGetValue(e.FilePath, out existingArgs))
							{
								return;
							}
							break;
						case NMDevS_EVENT_TYPE.NMDevS_ET_FILE_DELETE:
						case NMDevS_EVENT_TYPE.NMDevS_ET_FILE_WRITE_CLOSE:
							if (accumulatedChanges.TryGetValue(e.FilePath, out existingArgs))
							{
								if (existingArgs.FileState == NMDevS_EVENT_TYPE.NMDevS_ET_FILE_CREATE)
									accumulatedChanges.Remove(e.FilePath);
								else
									return;
							}
							break;
						default:
							Trace.Fail("unknown change type"); 
							return;
					}
					// The args object is changed in place, so other handlers of the watcher's
					// event see this DriveName too.
					if (String.IsNullOrEmpty(e.DriveName))
					{
						e.DriveName = VolumeIdPathMapper.GetRootPath(new Uri(e.FilePath));
					}
					accumulatedChanges[e.FilePath] = e;
				}
			}
			finally
			{
				this.timer.Start();
			}
		}

		private enum ChangeAction
		{
			Report,
			Postpone,
			Discard
		}

		/// <summary>
		/// Compares case-insensitively, so cache.TMP is discarded and data.bin is reported.
		/// </summary>
		private static ChangeAction AnalyzeChange(FileChangedEventArgs changedFile)
		{
			string extension = Path.GetExtension(Path.GetFileName(changedFile.FilePath));
			if (extension.Equals(".tmp", StringComparison.OrdinalIgnoreCase))
			{
				return ChangeAction.Discard;
			}
			return ChangeAction.Report; 
		}

		void timer_Tick(object sender, EventArgs e)
		{
			var fileChangedHandler = this.FileChanged;
			// With no subscriber the batch is kept and the timer keeps ticking until one appears.
			if (fileChangedHandler == null)
			{
				return;
			}
			var newAccumulatedChanges =
				new Dictionary<string, FileChangedEventArgs>(pathComparer);
			var changedFilesToReport = new List<FileChangedEventArgs>(accumulatedChanges.Count);
			lock (accumulatedChangesLock)
			{
				foreach (var change in accumulatedChanges)
				{
					switch (AnalyzeChange(change.Value))
					{
						case ChangeAction.Report:
							changedFilesToReport.Add(change.Value);
							break;
						case ChangeAction.Postpone:
							newAccumulatedChanges.Add(change.Key, change.Value);
							break;
						case ChangeAction.Discard:
							break;
						default:
							Trace.Fail("Unhandled EventAction");
							break;
					}
				}
				// Only postponed entries survive the swap; when none remain, the timer idles until
				// the next event restarts it.
				if (newAccumulatedChanges.Count == 0)
				{
					this.timer.Stop();
				}
				this.accumulatedChanges = newAccumulatedChanges;
			}

			// Raised after the lock is released, so slow handlers do not hold up incoming events.
			if (changedFilesToReport.Count > 0)
			{
				fileChangedHandler(this, new DeviceFileMonitorEventArgs(changedFilesToReport));
			}
		}
	}
}
