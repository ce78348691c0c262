// Stands in for the native burn engine (BurnAPILib.BurnAPI): its one drive is the virtual recorder.
namespace BurnAPILib
{
    using System;

    /// <summary>
    /// The engine's entry point. Every engine sees the same virtual recorder, as every engine on a
    /// machine sees the same drives.
    /// </summary>
    public class BurnAPI : IBurnAPI
    {
        private static readonly VirtualRecorder Recorder = new VirtualRecorder();

        public int GetDeviceCount()
        {
            return 1;
        }

        public IOpticalDevice GetDevice(int Index)
        {
            if (Index != 0)
                throw new ArgumentOutOfRangeException("Index");
            return Recorder;
        }
    }
}
