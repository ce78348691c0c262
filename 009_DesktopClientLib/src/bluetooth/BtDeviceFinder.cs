/*
 * Searches on a background thread for nearby Bluetooth devices that offer a given service.
 * StartAsyncFind replaces the shared client and starts a thread on Run, which reports each
 * matching device to the change listener and then notifies the completion listener;
 * CancelAsyncFind closes the client. All access to the client goes through mSyncRoot, and Run
 * checks that the client is unchanged to detect a restart or cancel.
 */
using System;
using System.Threading;
using DesktopClientLib.DeviceFinder;
using InTheHand.Net.Sockets;

namespace DesktopClientLib.bluetooth
{
	internal class BtDeviceFinder
	{
		private Thread mThread;
		private System.Guid mServiceGuid;

		private OnDeviceChangeListener mListener;
		private CompletionListener mCompletionListener;

		private BluetoothClient mBtClient = null;
		private object mSyncRoot = new object();
		
		public BtDeviceFinder(System.Guid serviceGuid, OnDeviceChangeListener listener, CompletionListener completionListener)
		{
			
			mServiceGuid = serviceGuid;
			mListener = listener;
			mCompletionListener = completionListener;
		}
		
		/// <summary>
		/// Closes any previous client before creating a new one, so a search still running from an
		/// earlier call sees a different client and stops at its next device.
		/// </summary>
		public void StartAsyncFind()
		{
			lock (mSyncRoot)
			{
				if (mBtClient != null)
				{
					try
					{
						mBtClient.Close();
					}
					catch (Exception e)
					{
						Console.WriteLine(e);
					}
				}
				
				try
				{
					mBtClient = new BluetoothClient();
				}
				catch (Exception e)
				{
					Console.WriteLine(e);
				}
				
				mThread = new Thread(Run);
				mThread.Start();
			}
		}
		
		public void Run()
		{
			BluetoothClient btClient;
			lock (mSyncRoot)
			{
				btClient = mBtClient;
			}
			
			if (btClient != null)
			{
				// Blocks until discovery ends, so it runs outside the lock; it asks for at most 10
				// devices, including authenticated, remembered and unknown ones.
				BluetoothDeviceInfo[] pastDevices = btClient.DiscoverDevices(10, true, true, true, false);
				
				lock (mSyncRoot)
				{
					foreach (BluetoothDeviceInfo dev in pastDevices)
					{
						// Stops once StartAsyncFind or CancelAsyncFind has replaced the client.
						if (mBtClient != btClient)
							break;
						
						try
						{
							// Releases the lock while querying service records and calling the
							// listener, then re-enters it in finally so the enclosing lock
							// statement stays balanced.
							Monitor.Exit(mSyncRoot);
							try
							{
								InTheHand.Net.Bluetooth.ServiceRecord[] records = dev.GetServiceRecords(this.mServiceGuid);
								if (records != null && records.GetLength(0) > 0)
								{
									Device info = new Device();
									info.Uuid = dev.DeviceAddress.ToString();
	                                info.Uri = "bluetooth://" + dev.DeviceAddress.ToString();
	                                info.FriendlyName = dev.DeviceName;
	                                info.ModelName = dev.ClassOfDevice.ToString();
	                                info.SerialNumber = mServiceGuid.ToString();
	                                info.Type = DeviceType.bluetooth_device;
									
									try
									{
										mListener.OnDeviceAdded(info);
									}
									catch (Exception e)
									{
										Console.WriteLine(e);
									}
								}
							}
							finally
							{
								Monitor.Enter(mSyncRoot);
							}
						}
						catch (Exception e)
						{
							System.Console.WriteLine(e);
						}
					}
				}
			}
			
			// Called even after a cancel or when no client exists.
			if (this.mCompletionListener != null)
				this.mCompletionListener.OnSearchCompleted();
		}
		
		/// <summary>
		/// Setting the client to null makes a running Run stop before its next device.
		/// </summary>
		public void CancelAsyncFind()
		{
			lock (mSyncRoot)
			{
                try
                {
                    if (this.mBtClient != null)
                        this.mBtClient.Close();
                }
                catch (Exception e)
                {
                    System.Console.WriteLine(e);
                }
                finally
                {
                    this.mBtClient = null;
                }
			}
		}
	}
}
