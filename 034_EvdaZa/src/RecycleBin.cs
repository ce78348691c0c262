using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Diagnostics;
using EvdaZa.Extensions;


namespace EvdaZa
{
	/// <summary>
	/// Class regarding the recycle bin.
	/// </summary>
	public static class RecycleBin
	{


		private static bool isRecycling;


		/// <summary>
		/// Occurs when the recycling process is started or stopped.
		/// </summary>
        public static event EventHandler<EventArgs> IsRecyclingChanged;


		/// <returns>True if a recycling process is currently running; false otherwise.</returns>
		public static bool IsRecycling
		{
			get
			{
				return isRecycling;
			}
			private set
			{
				if (isRecycling != value)
				{
					isRecycling = value;
					if (IsRecyclingChanged != null)
					{
                        IsRecyclingChanged(null, new EventArgs());
					}
				}
			}
		}


		/// <summary>
		/// Sends the specified paths to the recycle bin.
		/// </summary>
		/// <remarks>Returns false when it is not called by the application's main thread.</remarks>
		/// <param name="paths">The paths.</param>
		/// <param name="owner">The owner.</param>
		/// <returns>True if all the paths were sucessfully recycled; false otherwise.</returns>
		/// <exception cref="ArgumentNullException">paths is null.</exception>
		public static bool Recycle(IEnumerable<string> paths, Window owner)
		{
			// The shell operation shows dialogs owned by the window, so calls from any other
			// thread return false without recycling.
			if (!(Application.Current.Dispatcher == System.Windows.Threading.Dispatcher.CurrentDispatcher))
			{
				Trace.Fail("Recycle must be called from main thread!");
				return false;
			}

			if (owner == null)
			{
				return false;
            }

            var ownerHandle = owner.GetHandle();

			var fileop = new NativeMethods.SHFILEOPSTRUCT();
			fileop.wFunc = NativeMethods.FO_DELETE;

			var sb = new System.Text.StringBuilder();
			// Paths is checked only after the thread and owner checks, so a null owner returns
			// false even when paths is null.
			if (paths == null)
			{
				throw new ArgumentNullException("paths");
			}
			foreach (var path in paths)
			{
				// pFrom must hold each path followed by a null character, with one extra null at
				// the end, e.g. "a\0b\0\0".
				sb.Append(path);
				sb.Append('\0');
			}
			sb.Append('\0');
			fileop.pFrom = sb.ToString();
			// FOF_ALLOWUNDO sends the files to the recycle bin instead of deleting them
			// permanently.
			fileop.fFlags = NativeMethods.FOF_ALLOWUNDO;
            fileop.hwnd = ownerHandle;
			IsRecycling = true;
            // The owner stays disabled while the shell operation runs; the finally block
            // re-enables it even if the call throws.
            owner.EnableWindow(false);

			bool isSuccessful;
			try
			{
				// The call counts as successful only if it returns zero and the user cancelled no
				// part of it.
				isSuccessful = NativeMethods.SHFileOperation(ref fileop) == 0 && !fileop.fAnyOperationsAborted;
			}
			finally
			{
                owner.EnableWindow(true);
				IsRecycling = false;
			}
			return isSuccessful;
		}
	}

}
