/*
 * Links this process to a peer over two named pipes, each message being a pair of length-prefixed
 * UTF-16 strings: a command and then a value. Init hooks application exit and starts two
 * background threads. One thread connects to the input pipe and reads messages until the flag is
 * cleared or the pipe fails, and a Close message closes the main window on the UI thread. The
 * other thread connects to the output pipe and only then publishes OutputWriter, so sends made
 * earlier see null. On exit the reader flag is cleared, Close is sent if a writer exists, and the
 * writer is disposed.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using System.Windows;
using Ellemex.Framework.Wpf;

namespace MiniHub.Helper
{
    internal class Communicator
    {
        /// <summary>
        /// Command names are written as the first string of each pair; only Close is acted on when
        /// read.
        /// </summary>
        private const string AddFilesCommandKey = "AddFiles";
        private const string AddKeysCommandKey = "AddKeys";
        private const string CloseCommandKey = "Close";
        private const string OnCloseCommandKey = "OnClose";
        /// <summary>
        /// Volatile because the exit handler and the reader thread both write it while the reader
        /// loop reads it; the loop tests it only before each new message.
        /// </summary>
        private volatile bool readInputStream;
        static Communicator instance;

        /// <summary>
        /// Created on first access; the constructor is private, so this is the only way to obtain
        /// the object.
        /// </summary>
        public static Communicator Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Communicator();
                }

                return instance;
            }
        }

        /// <summary>
        /// Stays null until the output pipe connects, and is null again after exit.
        /// </summary>
        public BinaryWriter OutputWriter { get; private set; }
        /// <summary>
        /// Becomes true only when the peer sends Close, and never returns to false.
        /// </summary>
        public bool PermissionToClose { get; private set; }

        private Communicator()
        {
        }

        public void Init()
        {
            EllemexApplication.Current.Exit += Current_Exit;
            readInputStream = true;

            // Both threads are background threads so they do not keep the process alive.
            var t = new Thread(ReaderThreadProc) { IsBackground = true };
            t.Start();

            var t1 = new Thread(
                () => {
                    // With no output pipe name, OutputWriter stays null.
                    if (!string.IsNullOrEmpty(ArgumentProcessor.Instance.OutPipeName))
                    {
                        NamedPipeClientStream pipeStream = new NamedPipeClientStream(".", ArgumentProcessor.Instance.OutPipeName, PipeDirection.Out);
                        // Connect blocks until the server end exists, which is why it runs on its
                        // own thread.
                        pipeStream.Connect();
                        OutputWriter = new BinaryWriter(pipeStream, Encoding.Unicode);
                    }
                }) { IsBackground = true };
            t1.Start();
        }

        void Current_Exit(object sender, ExitEventArgs e)
        {
            readInputStream = false;
            EllemexApplication.Current.Exit -= Current_Exit;
            // Close goes out before the writer is disposed, while the pipe is still open.
            CloseCommand();

            if (OutputWriter != null)
            {
                OutputWriter.Dispose();
                OutputWriter = null;
            }
        }

        private void SendCommand(string command)
        {
            SendCommand(command, string.Empty);
        }

        /// <summary>
        /// OutputWriter must already be set; only CloseCommand and SendOnCloseCommand check for null. The value is always
        /// written, as an empty string when there is none.
        /// </summary>
        private void SendCommand(string command, string value)
        {
            OutputWriter.Write(command);
            OutputWriter.Write(value);
            OutputWriter.Flush();
        }

        private void CloseCommand()
        {
            // An IOException, for example when the peer has already gone, is ignored so exit can
            // continue.
            try
            {
                if (OutputWriter != null)
                {
                    SendCommand(CloseCommandKey);
                }
            }
            catch (IOException)
            {
            }
        }

        public void SendOnCloseCommand()
        {
            if (OutputWriter != null)
            {
                SendCommand(OnCloseCommandKey);
            }
        }

        public void AddFilesCommand(System.Collections.Generic.IEnumerable<string> files)
        {
            // Items are joined with "|", so ["a.mp3", "b.mp3"] becomes "a.mp3|b.mp3" and an empty
            // sequence becomes an empty value.
            var value = string.Join("|", files);
            SendCommand(AddFilesCommandKey, value);
        }

        public void AddKeysCommand(System.Collections.Generic.IEnumerable<string> keys)
        {
            var value = string.Join("|", keys);
            SendCommand(AddKeysCommandKey, value);
        }

        private void ReaderThreadProc(object state)
        {
            try
            {
                using (var pipeStream = new NamedPipeClientStream(".", ArgumentProcessor.Instance.InPipeName, PipeDirection.In))
                {
                    pipeStream.Connect();
                    var reader = new BinaryReader(pipeStream, Encoding.Unicode);
                    while (readInputStream)
                    {
                        // Every message has two strings, so the value must be read as well to stay
                        // aligned with the next command, even though it is unused.
                        var command = reader.ReadString();
                        // value 
                        reader.ReadString();

                        if (command == CloseCommandKey)
                        {
                            // Set before the window close is queued, so it is already true when
                            // that close runs.
                            PermissionToClose = true;

                            if (EllemexApplication.Current != null)
                            {
                                // The main window belongs to the UI thread, so its close is posted
                                // to the dispatcher; Current is checked again inside because it
                                // may be gone by then.
                                EllemexApplication.Current.Dispatcher.BeginInvoke(
                                    System.Windows.Threading.DispatcherPriority.Normal,
                                    new SendOrPostCallback(
                                        arg =>
                                        {
                                            if (EllemexApplication.Current != null)
                                            {
                                                EllemexApplication.Current.MainWindow.Close();
                                            }
                                        }),
                                    null);
                            }
                            readInputStream = false;
                        }
                    }
                }
            }
            catch (EndOfStreamException)
            {
                readInputStream = false;
            }
            catch (IOException)
            {
                readInputStream = false;
            }
            catch (ArgumentException)
            {
                readInputStream = false;
            }
        }
    }
}
