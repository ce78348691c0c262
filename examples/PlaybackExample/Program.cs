// Example for 052 PlaybackLibrary: builds a DiscPlayer (a PlaybackBuilder) for the disc folder or file
// named on the command line, as a DVD video unless a disc type follows it, then plays, pauses and
// stops it, printing the state events. It needs WPF, so it runs on Windows only.

using System;
using System.IO;
using System.Threading;
using System.Windows.Threading;
using PlaybackLibrary;

namespace PlaybackExample
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("Usage: PlaybackExample <disc folder or file> [disc type: DvdVideo, VCD, ...]");
                return 2;
            }
            MediaDiscType type = args.Length > 1 ? (MediaDiscType)Enum.Parse(typeof(MediaDiscType), args[1], true) : MediaDiscType.DvdVideo;
            Dispatcher ui = Dispatcher.CurrentDispatcher;
            DiscPlayer player = new DiscPlayer(RenderingTargetType.WinHandle);
            player.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "PlayState")
                    Console.WriteLine("State: " + player.PlayState);
                else if (e.PropertyName == "ErrorCode")
                    Console.WriteLine("Error: {0} (internal 0x{1:X8})", player.ErrorCode, player.InternalErrorCode);
            };
            Action end = () => ui.BeginInvoke(new Action(ui.InvokeShutdown), DispatcherPriority.ContextIdle);
            // Both events come on the player's own thread.
            player.Initialized += (sender, e) =>
            {
                Console.WriteLine("Initialized: " + player.ErrorCode);
                if (player.ErrorCode == PlaybackErrorCode.Success)
                    player.StartPlay();
                else
                    end();
            };
            player.Started += (sender, e) => ThreadPool.QueueUserWorkItem(state =>
            {
                Console.WriteLine("Started, duration " + player.Duration);
                player.Play();
                Thread.Sleep(2000);
                player.Pause();
                Thread.Sleep(1000);
                player.Stop().Wait();
                end();
            });
            ui.BeginInvoke(new Action(() => player.StartPlayback(new Uri(Path.GetFullPath(args[0])), type, 0, true)));
            Dispatcher.Run();
            player.Dispose();
            return player.ErrorCode == PlaybackErrorCode.Success ? 0 : 1;
        }
    }
}
