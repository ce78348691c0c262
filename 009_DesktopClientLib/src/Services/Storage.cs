/*
 * Describes one storage volume by mount point, state, available space and free space, all set by
 * the constructor. The setters are private, so the values cannot change after construction.
 */
namespace DesktopClientLib.Services
{
    public class Storage:IAndroidSDCard
    {

        /// <summary>
        /// The argument order is not the property order: mount point and state come first, then the
        /// two space values.
        /// </summary>
        public Storage(string mountpoint , string state , ulong availableSpace , ulong freeSpace)
        {
            AvailableSpace = availableSpace;
            FreeSpace = freeSpace;
            MountPoint = mountpoint;
            State = state;

        }
        public ulong  AvailableSpace
        {
            get;
            private set;
        }
        public ulong  FreeSpace
        {
            get;
            private set;
        }
        public string MountPoint
        {
            get;
            private set;
        }
        public string  State
        {
            get;
            private set;
        }
    }
}
