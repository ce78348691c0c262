/*
 * Keeps a local device database current: it first calls DeviceDBHelper.CopyDeviceDBToLocal, then,
 * if licensing allows, downloads a remote version file and, only when that version is newer, the
 * database file too, copies both over the local files and reloads DeviceDBAdapter. The static
 * constructor builds the single instance, which is exposed through Instance. StartUpdate runs the
 * whole sequence on a background thread and raises DBUpdateEvent before and after it. Downloads go
 * to temporary "new" files in the local database folder, and a finally block removes them.
 * Expected kinds of failure are written to Trace; other exceptions are rethrown.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using Ellemex.Framework.Toolkit;
using Ellemex.License;
using EvdaZa.Diagnostics;
using Elnolin.Sdk.Helper;
using Ellemex.DeviceManagerLibrary.Properties;

namespace Ellemex.DeviceManagerLibrary
{
    public class DeviceDBUpdater
    {
        #region fields

        private static readonly Uri versionUri;
        private static readonly Uri dbUri;

        private static readonly Uri currentVersionUri;
        private static readonly Uri currentDbUri;

        /// <summary>
        /// Temporary download targets. They sit next to the local database so that UpdateFile can
        /// copy them over the current files.
        /// </summary>
        private readonly Uri newVersionUri = new Uri(Path.Combine(DeviceDBHelper.LocalDBFolderPath, Settings.Default.DeviceDbNewVersionFileName));
        private readonly Uri newDbUri = new Uri(Path.Combine(DeviceDBHelper.LocalDBFolderPath, Settings.Default.DeviceDbNewDbFileName));

        /// <summary>
        /// Each StartUpdate call replaces this with a new thread.
        /// </summary>
        private Thread updateThread;

        private static readonly DeviceDBUpdater instance;
        #endregion

        #region events
        public event EventHandler<DBUpdateEventArgs> DBUpdateEvent;

        #endregion

        # region constructor

        /// <summary>
        /// The settings must hold absolute URI strings. Otherwise new Uri throws here, and the
        /// first use of the type fails with a TypeInitializationException.
        /// </summary>
        static DeviceDBUpdater()
        {
            versionUri = new Uri(Settings.Default.DeviceDbVersionAddress);
            dbUri = new Uri(Settings.Default.DeviceDbFileAddress);

            currentVersionUri = new Uri(DeviceDBHelper.LocalVersionFilePath);
            currentDbUri = new Uri(DeviceDBHelper.LocalDBFilePath);

            instance = new DeviceDBUpdater();

            Trace.SetMark(typeof(DeviceDBUpdater).FullName + " (.cctor)");
        }


        private DeviceDBUpdater()
        {
            Trace.SetMark(GetType().FullName + " (.ctor)");
        }

        #endregion

        #region properties
        public static DeviceDBUpdater Instance
        {
            get { return instance; }
        }
        #endregion

        #region methods public
        public void StartUpdate()
        {
            System.Diagnostics.Trace.TraceInformation("DeviceDBUpdater.StartUpdate()");

            // A background thread does not keep the process alive if the application exits during
            // a download.
            updateThread = new Thread(UpdateThread) { Name = "DeviceDBUpdaterThread", IsBackground = true };
            updateThread.Start();
        }
        #endregion

        #region methods private
        private void UpdateThread()
        {
            // Handlers run on the update thread, not on the caller's thread.
            if (DBUpdateEvent != null)
            {
                DBUpdateEvent(this, new DBUpdateEventArgs(DBUpdateEventType.UpdateStart));
            }
            try
            {
                DeviceDBHelper.CopyDeviceDBToLocal();
                if (IsDownloadOfDBEnabled())
                {
                    DownloadVersion();
                    // The database is fetched only when DeviceDBHelper.IsNewVersion, comparing the
                    // local version file with the downloaded one, reports a newer version.
                    if (DeviceDBHelper.IsNewVersion(currentVersionUri, newVersionUri))
                    {
                        DownloadDB();
                        UpdateFile();
                    }
                }

                // Reached only if nothing threw, so a handled failure raises UpdateStart without a
                // matching UpdateFinish.
                if (DBUpdateEvent != null)
                {
                    DBUpdateEvent(this, new DBUpdateEventArgs(DBUpdateEventType.UpdateFinish));
                }
            }
            catch (Exception ex)
            {
                // COM, IO, argument and XML errors go to Trace.Fail. Anything else is rethrown
                // after the finally block runs.
                if (ex.IsComException() || ex.IsIORelatedException() ||
                    ex is ArgumentException || ex is System.Xml.XmlException)
                {
                    System.Diagnostics.Trace.Fail(ex.ToString());
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                RemoveTempFile();
            }
        }

        private void UpdateFile()
        {
            // ReadOnly is cleared first so that the overwriting copy does not fail on a read-only
            // target. The version file is replaced only if a new database file also exists, so the
            // local version is never advanced without its database.
            if (File.Exists(newDbUri.LocalPath))
            {
                File.SetAttributes(currentDbUri.LocalPath, FileAttributes.Normal);
                File.Copy(newDbUri.LocalPath, currentDbUri.LocalPath, true);
            }

            if (File.Exists(newVersionUri.LocalPath) && File.Exists(newDbUri.LocalPath))
            {
                File.SetAttributes(currentVersionUri.LocalPath, FileAttributes.Normal);
                File.Copy(newVersionUri.LocalPath, currentVersionUri.LocalPath, true);
            }

            // Runs even when neither file was copied.
            DeviceDBAdapter.Instance.ReloadDB();
        }

        private void RemoveTempFile()
        {
            if (File.Exists(newVersionUri.LocalPath))
            {
                File.Delete(newVersionUri.LocalPath);
            }

            if (File.Exists(newDbUri.LocalPath))
            {
                File.Delete(newDbUri.LocalPath);
            }
        }

        private void DownloadVersion()
        {
            StreamCopy(versionUri, newVersionUri);
        }

        private void DownloadDB()
        {
            StreamCopy(dbUri, newDbUri);
        }

        /// <summary>
        /// Reads 4096-byte chunks until ReadBytes returns an empty array at the end of the stream.
        /// On an IO error or an InvalidOperationException it logs a warning and deletes the partial
        /// target, so callers find no file rather than a truncated one. Other exceptions propagate
        /// to UpdateThread.
        /// </summary>
        private static void StreamCopy(Uri sourcePath, Uri targetPath)
        {
            try
            {
                WebRequest request = WebRequest.Create(sourcePath);
                using (WebResponse response = request.GetResponse())
                {
                    using (BinaryReader source = new BinaryReader(response.GetResponseStream()))
                    {
                        using (BinaryWriter target = new BinaryWriter(File.OpenWrite(targetPath.LocalPath)))
                        {
                            while (true)
                            {
                                byte[] content = source.ReadBytes(4096);
                                if (content.Length == 0)
                                {
                                    break;
                                }
                                target.Write(content);
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                if(!ex.IsIORelatedException() && !(ex is InvalidOperationException))
                {
                    throw;
                }
                System.Diagnostics.Trace.TraceWarning(ex.ToString());
                if (File.Exists(targetPath.LocalPath))
                {
                    File.Delete(targetPath.LocalPath);
                }
            }
        }

        /// <summary>
        /// Either of the two license features is enough to enable downloading.
        /// </summary>
        private static bool IsDownloadOfDBEnabled()
        {
            return LicenseHelper.IsFeatureAvailable(LicenseLimitationId.HardwareUpdate) ||
                LicenseHelper.IsFeatureAvailable(LicenseLimitationId.EnableDeviceDBUpdateFeature);
        }
        #endregion
    }
}
