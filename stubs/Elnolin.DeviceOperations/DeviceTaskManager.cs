// Stand-in for the host application's device operations (Elnolin.DeviceOperations), which the first commit lacks.
// DeviceTaskManager: the device operations running now (the host's operations add and remove
// theirs); CancelSyncTasks cancels those that sync.

using System.Collections.Generic;
using System.Linq;
using Elnolin.Sdk.Enums;

namespace Elnolin.DeviceOperations
{
    public sealed class DeviceTaskManager
    {
        private static readonly DeviceTaskManager instance = new DeviceTaskManager();
        private readonly List<DeviceTask> allDeviceTasks = new List<DeviceTask>();

        private DeviceTaskManager()
        {
        }

        public static DeviceTaskManager Instance
        {
            get { return instance; }
        }

        public IList<DeviceTask> AllDeviceTasks
        {
            get { return allDeviceTasks; }
        }

        public void CancelSyncTasks()
        {
            foreach (var task in allDeviceTasks.Where(task => task.OperationType == OperationType.SyncOperation || task.OperationType == OperationType.LogicalSyncOperation).ToList())
            {
                task.Cancel();
            }
        }
    }
}
