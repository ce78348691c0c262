using System;
using System.Data.Common;
using System.Data.SQLite;
using System.Threading;
using Ellemex.Framework.SmmBasics.Extensions;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.GlobalMetadataStore
{
	/// <summary>
	/// Class used internally by SQLiteAdapter to avoid too much locking.
	/// Begins transactions and calls event handlers on dispose.
	/// </summary>
	internal class SQLiteConnector : IDataStorageConnector, IDisposable
	{
		/// <summary>
		/// Name of the global mutex guarding access to the database.
		/// </summary>
		private const String databaseLockId = "0B794B25-8F78-45CB-ADA1-E3A668C97693";

		/// <summary>
		/// Lock used to guard access to the database. Used by begin and dispose.
		/// </summary>
		private static System.Threading.Mutex accessorLock = new System.Threading.Mutex(false, databaseLockId);
		private BeginActionTypes actionTypes;
		private ISimpleIpc messenger;
		private TransactionNumberManager transactionNumberManager;
		private GlobalMetadataChangedEventHandler metadataChanged;

		public DbConnection Connection
		{
			get;
			set;
		}

		public DbTransaction Transaction
		{
			get;
			set;
		}

		// Indicates whether the database contents changed during this action.
		// Change notifications are only sent if this is the case.
		public bool IsDatabaseChanged
		{
			get;
			set;
		}

		/// <summary>
		/// Remembers the transaction number the system had when we've started the transaction
		/// if we are broadcasting metadat changes only.
		/// </summary>
		public Int64 TransactionNumberStart
		{
			get;
			private set;
		}

		/// <summary>
		/// Remembers the transaction number the system has when ending the transaction
		/// if we are broadcasting metadat changes only.
		/// </summary>
		public Int64 TransactionNumberEnd
		{
			get;
			private set;
		}

		public bool NeededToCommit
		{
			get
			{
				return (actionTypes & BeginActionTypes.CommitResult) != 0;
			}
			set
			{
				if (value)
				{
					actionTypes |= BeginActionTypes.CommitResult;
				}
				else
				{
					actionTypes &= ~BeginActionTypes.CommitResult;
				}
			}
		}

		public Int64 ObjectId
		{
			get;
			set;
		}

		#region Public Methods
		public SQLiteConnector(DbConnection connection, BeginActionTypes actionTypes, ISimpleIpc messenger,
							   GlobalMetadataChangedEventHandler metadataChanged, TransactionNumberManager transactionNumberManager)
		{
			try
			{
				try
				{
					// The named mutex is shared by every process that opens this name, and it is
					// held from here until Dispose. Only one connector holds it at a time,
					// although the owning thread may enter it again. A mutex belongs to the thread
					// that acquired it, so Dispose has to run on that same thread.
					accessorLock.WaitOne();
				}
				catch (AbandonedMutexException)
				{
					// A previous owner ended without releasing the mutex. The ownership granted with
					// the exception is released, then the handle is reopened under the same name
					// and waited on again.
					accessorLock.ReleaseMutex();
					accessorLock.Close();
					accessorLock = new Mutex(false, databaseLockId);
					accessorLock.WaitOne();
				}

				// This member only is valid while within the following, so init it here.
				ObjectId = 0;
				this.actionTypes = actionTypes;
				this.messenger = messenger;
				this.Connection = connection;
				this.metadataChanged = metadataChanged;
				this.transactionNumberManager = transactionNumberManager;

				// The start number is captured only when a handler exists to receive it; otherwise
				// it stays 0.
				if (actionTypes.HasFlag(BeginActionTypes.BroadcastChanges) && metadataChanged != null)
				{
					TransactionNumberStart = transactionNumberManager.TransactionNumber;
				}

				// Without ProvideStatistics the Update event is not observed, so IsDatabaseChanged
				// stays false unless it is set from outside, and Dispose sends no notifications.
				if ((actionTypes & BeginActionTypes.ProvideStatistics) != 0)
				{
					// Observe DB changes to be able to tell if anything relevant changed during this transaction (for IPC messages).
					((SQLiteConnection)this.Connection).Update += new SQLiteUpdateEventHandler(SQLiteUpdateEventHandler);
				}

				if ((actionTypes & BeginActionTypes.Transaction) != 0)
				{
					this.Transaction = this.Connection.BeginTransaction();
				}
			}
			catch (DbException ex)
			{
				// Clearing the commit flag makes Dispose roll back a transaction already begun.
				// Dispose also releases the mutex acquired above.
				this.NeededToCommit = false;
				this.Dispose();
				SQLiteAdapter.HandleDatabaseException("BeginActions failed", ex);
			}
			catch
			{
				this.NeededToCommit = false;
				this.Dispose();
				throw;
			}
		}

		/// <summary>
		/// Store the row ID of the last modified row for simplicity.
		/// </summary>
		/// <param name="sender">Ignored.</param>
		/// <param name="e">Provides the modification type and object ID we now can use to re-retrieve the object.</param>
		private void SQLiteUpdateEventHandler(object sender, UpdateEventArgs e)
		{
			// Deletes still mark the database as changed but leave ObjectId at the last inserted
			// or updated row.
			if (e.Event == UpdateEventType.Insert || e.Event == UpdateEventType.Update)
			{
				this.ObjectId = e.RowId;
			}

			if (!IsDatabaseChanged)
			{
				IsDatabaseChanged = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(Boolean disposing)
		{
			// The finalizer path leaves the transaction and the mutex alone. It runs on the
			// finalizer thread, which cannot release a mutex owned by another thread.
			if (!disposing)
			{
				this.NotDisposedError();
				return;
			}

			try
			{
				// Commit the changes of the database transaction
				Boolean commitResult = true;
				// Commit or rollback comes before any broadcast, so other processes are notified
				// only of committed data. A rollback suppresses all notifications.
				if (this.Transaction != null)
				{
					if ((actionTypes & BeginActionTypes.CommitResult) != 0)
					{
						this.Transaction.Commit();
					}
					else
					{
						this.Transaction.Rollback();
						commitResult = false;
					}
					this.Transaction.Dispose();
					this.Transaction = null;
				}

				// A new delegate for the same method and instance compares equal, so this removes
				// the handler added in the constructor.
				if ((actionTypes & BeginActionTypes.ProvideStatistics) != 0)
				{
					((SQLiteConnection)this.Connection).Update -= new SQLiteUpdateEventHandler(SQLiteUpdateEventHandler);
				}

				if (IsDatabaseChanged && messenger != null)
				{
					if (commitResult)
					{
						// This requires every bit of NotifyChanges, not just one of them.
						if ((BeginActionTypes.NotifyChanges == (actionTypes & BeginActionTypes.NotifyChanges)))
						{
							if (metadataChanged != null)
							{
								messenger.Broadcast(SimpleIpcMessage.OnLocalDataChangedEvent);

								TransactionNumberEnd = transactionNumberManager.TransactionNumber;
								IMetadataChangedEventArgs args = new MetadataChangedEventArgs(TransactionNumberStart, TransactionNumberEnd);
								metadataChanged(null, args);
								// Set to null so the handler fires at most once for this
								// connector.
								metadataChanged = null;
							}

							messenger.Broadcast(SimpleIpcMessage.GlobalMetadataChanged);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Logger.DebugFormat("Dispose exception:{0}", ex);
				throw;
			}
			finally
			{
				// Released in finally so that a failed commit or broadcast does not leave other
				// processes blocked.
				accessorLock.ReleaseMutex();
			}
		}

		~SQLiteConnector()
		{
			Dispose(false);
		}
		#endregion // Methods
	} // class SQLiteConnector
} // namespace Ellemex.Framework.GlobalMetadataStore
