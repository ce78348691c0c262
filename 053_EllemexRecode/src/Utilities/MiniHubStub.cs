using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Threading;
using MiniHub;

namespace Ellemex.Recode.Utilities
{
    /// <summary>
    /// Starts the MiniHub media browser (part MiniHub) for Recode and receives what the user adds
    /// in it. The browser is given two named pipes on its command line (/InPipe, /OutPipe); on its
    /// out pipe it sends commands as pairs of strings (command, value): "AddFiles" with the paths
    /// joined by '|', "AddKeys" with the keys joined by '|', and "Close" or "OnClose" when it ends.
    /// </summary>
    public class MiniHubStub
    {
        private const string AddFilesCommandKey = "AddFiles";
        private const string AddKeysCommandKey = "AddKeys";
        private const string CloseCommandKey = "Close";
        private const string OnCloseCommandKey = "OnClose";

        /// <summary>
        /// The path of the MiniHub program.
        /// </summary>
        public string Folder { get; set; }

        /// <summary>
        /// The window MiniHub is opened over.
        /// </summary>
        public IntPtr Owner { get; set; }

        /// <summary>
        /// The media categories MiniHub offers.
        /// </summary>
        public MediaCategories Categories { get; set; }

        /// <summary>
        /// The category MiniHub opens with.
        /// </summary>
        public MediaCategories Selected { get; set; }

        public string ApplicationName { get; set; }
        public string ApplicationToken { get; set; }

        public event EventHandler Closed;
        public event EventHandler FilesAdded;
        public event EventHandler KeysAdded;

        /// <summary>
        /// Starts MiniHub; what it sends is reported by the events until it closes. Throws
        /// InvalidOperationException when the program cannot be started.
        /// </summary>
        public void OpenMiniHub()
        {
            if (string.IsNullOrEmpty(Folder) || !File.Exists(Folder))
            {
                throw new InvalidOperationException("MiniHub is not installed.");
            }
            string pipeBase = "EllemexRecodeMiniHub." + Guid.NewGuid().ToString("N");
            var inPipe = new NamedPipeServerStream(pipeBase + ".in", PipeDirection.Out, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
            var outPipe = new NamedPipeServerStream(pipeBase + ".out", PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);

            var arguments = new StringBuilder();
            arguments.AppendFormat("/WindowHandle={0} /InPipe={1}.in /OutPipe={1}.out", Owner.ToInt64(), pipeBase);
            // MiniHub opens movies in its image and video tab
            arguments.AppendFormat(" \"/ClientApp={0}\" \"/ClientToken={1}\" /Selected={2}Browsing", ApplicationName, ApplicationToken,
                                   Selected == MediaCategories.Movies ? "Video" : BrowsingName(Selected));
            foreach (var category in new[] { MediaCategories.Music, MediaCategories.Pictures, MediaCategories.Videos, MediaCategories.Movies })
            {
                arguments.AppendFormat(" /{0}Browsing={1}", BrowsingName(category), (Categories & category) != 0);
            }

            try
            {
                Process.Start(Folder, arguments.ToString());
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                inPipe.Dispose();
                outPipe.Dispose();
                throw new InvalidOperationException("MiniHub could not be started.", ex);
            }

            new Thread(() => ReadCommands(inPipe, outPipe)) { IsBackground = true, Name = "MiniHub reader" }.Start();
        }

        private void ReadCommands(NamedPipeServerStream inPipe, NamedPipeServerStream outPipe)
        {
            try
            {
                inPipe.WaitForConnection();
                outPipe.WaitForConnection();
                using (var reader = new BinaryReader(outPipe, System.Text.Encoding.Unicode))
                {
                    while (true)
                    {
                        string command = reader.ReadString();
                        string value = reader.ReadString();
                        var items = value.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                        if (command == AddFilesCommandKey)
                        {
                            Raise(FilesAdded, new FilesAddedEventArgs(items.ToList()));
                        }
                        else if (command == AddKeysCommandKey)
                        {
                            Raise(KeysAdded, new KeysAddedEventArgs(items));
                        }
                        else if (command == CloseCommandKey || command == OnCloseCommandKey)
                        {
                            break;
                        }
                    }
                }
            }
            catch (IOException)
            {
                // MiniHub ended without saying so
            }
            finally
            {
                inPipe.Dispose();
                outPipe.Dispose();
                Raise(Closed, EventArgs.Empty);
            }
        }

        private static string BrowsingName(MediaCategories category)
        {
            switch (category)
            {
                case MediaCategories.Music:
                    return "Music";
                case MediaCategories.Pictures:
                    return "Image";
                case MediaCategories.Videos:
                    return "Video";
                default:
                    return "Movie";
            }
        }

        private void Raise(EventHandler handler, EventArgs e)
        {
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
