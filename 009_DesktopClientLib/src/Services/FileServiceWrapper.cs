/*
 * A COM-visible adapter that implements IFileService on top of the static FileService calls. Every
 * public method except the unimplemented OpenStream overload takes a server url and gets a
 * ServiceClient from GetServiceClient. That method caches one client per url string in the connect
 * dictionary, which is the only state the instance holds. Results are converted into FileObject,
 * FileObjectList, Storage or ComStreamWrapper objects for COM callers. Several methods turn
 * network or service errors into a false return or an empty list after logging, while
 * GetSDCardInfo logs and rethrows them. DeleteFile and Upload also ask ContentProviderService to
 * trigger the media scanner on the changed path.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.IO;
using System.Diagnostics;
using DesktopClientLib.ServiceHttpClient;

namespace DesktopClientLib.Services {
    [ComVisible(true)]
    public class FileServiceWrapper : IFileService {

        /// <summary>
        /// Clients are keyed by the exact url string, so two spellings of the same server address
        /// get separate clients, and each one is checked separately with DiverseService.alive.
        /// </summary>
        private Dictionary<string, ServiceClient> connect = new Dictionary<string, ServiceClient>();

        public FileServiceWrapper() {}

        /// <summary>
        /// Removing the entry means the next call for this url builds a new client and checks it
        /// again with DiverseService.alive. An unknown url is ignored.
        /// </summary>
        public void DestroyConnect(string url) {
            if (connect.ContainsKey(url)) {
                ServiceClient client = connect[url];
                connect.Remove(url);
            }
        }

        /// <summary>
        /// The path is first checked with getFileInfo, and only a directory is listed through
        /// browseByPath. A missing path or a plain file yields an empty list rather than an error.
        /// </summary>
        public void Browse(string url, string path, out IFileObjectList children) {

            Trace.TraceInformation("ComWrapper.Browse " + url + path);
            ServiceClient client = GetServiceClient(url);
            FileObjectList l = new FileObjectList();
            try {
                File file = FileService.getFileInfo(client, path, null);
                if (file != null && file.attributes != null && file.attributes.isDirectory) {
                    File files = FileService.browseByPath(client, path, null);
                    if (files != null && files.files != null) {
                        foreach (File f in files.files) {
                            // An entry counts as a directory only if isDirectorySpecified and
                            // isDirectory are both set. An entry whose flag is absent falls
                            // through to the file branch.
                            if (f.attributes.isDirectorySpecified && f.attributes.isDirectory) {
                                string p = path; p += "/"; p += f.name;
                                // Directory entries get size and both times set to 0. File entries
                                // use their length and lastModified.
                                l.Add(new FileObject(f.name, true, p, 0, 0, 0));
                            } else {
                                string p = path + "/" + f.name;
                                FileAttributes attr = f.attributes;
                                // lastModified is converted once and used for both time fields of
                                // the FileObject.
                                long time = TimeHelper.UnixTimeToLocalTime(attr.lastModified);
                                l.Add(new FileObject(f.name, false, p, attr.length, time, time));
                            }
                        }
                    }
                }
            } catch (Exception e) {
                // Any exception, including one from an entry without attributes, is logged here.
                // The list keeps the entries added before the failure.
                Trace.TraceError(e.ToString());
            } finally {
                // This runs in finally, so children is always assigned, even after an exception.
                children = (IFileObjectList)l;
            }
        }

        public void GetSDCardInfo(string url, out IAndroidSDCard storageInfo) {
            ServiceClient client = GetServiceClient(url);
            storageInfo = null;
            try {
                EnvironmentInfo env = FileService.getEnvironmentInfo(client, null);

                FSStats stats = FileService.getFSStats(client, env.externalStorageDirectory, null);
                // Both factors are cast to UInt64 before multiplying, so the product is computed
                // in 64-bit unsigned arithmetic. For example, 1,000,000 blocks of 4,096 bytes
                // gives 4,096,000,000, which is above Int32's maximum.
                UInt64 totalSize = (UInt64)stats.blockCount * (UInt64)stats.blockSize;
                UInt64 remainSize = (UInt64)stats.freeBlocks * (UInt64)stats.blockSize;
                storageInfo = new Storage(env.externalStorageDirectory, env.storageState, totalSize, remainSize);
            } catch (System.Net.WebException e) {
                Console.WriteLine(e.ToString());
                // Unlike the other methods, this one logs the error and then rethrows it to the
                // caller, leaving storageInfo null.
                throw;
            } catch (ServiceClientException e) {
                Console.WriteLine(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// IsFileExist and GetFileInfo have identical bodies. A false return covers a missing file,
        /// a null reply, and a WebException or ServiceClientException alike.
        /// </summary>
        public bool IsFileExist(string url, string filePath, out IFileObject fileInfo) {
            ServiceClient client = GetServiceClient(url);
            fileInfo = null;
            try {
                FileAttributes f = FileService.getFileAttibutes(client, filePath, null);
                if ((f != null) && (f.isExists)) {
                    long t = TimeHelper.UnixTimeToLocalTime(f.lastModified);
                    // The name is the text after the last '/'. For "/sdcard/a.txt" that is
                    // "a.txt", and a path with no '/' gives -1 here, so Substring(0) keeps the
                    // whole path.
                    int pos = filePath.LastIndexOf('/');
                    fileInfo = new FileObject(filePath.Substring(pos + 1), f.isDirectory, filePath, f.length, t, t);
                }
                return (f != null && f.isExists);
            } catch (System.Net.WebException e) {
                Console.WriteLine(e.ToString());
                return false;
            } catch (ServiceClientException e) {
                Console.WriteLine(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// This does the same as IsFileExist: it calls getFileAttibutes and fills fileInfo only
        /// when isExists is true.
        /// </summary>
        public bool GetFileInfo(string url, string filePath, out IFileObject fileInfo) {
            ServiceClient client = GetServiceClient(url);
            fileInfo = null;
            try {
                FileAttributes f = FileService.getFileAttibutes(client, filePath, null);
                if ((f != null) && (f.isExists)) {
                    long t = TimeHelper.UnixTimeToLocalTime(f.lastModified);
                    int pos = filePath.LastIndexOf('/');
                    fileInfo = new FileObject(filePath.Substring(pos + 1), f.isDirectory, filePath, f.length, t, t);
                }
                return (f != null && f.isExists);
            } catch (System.Net.WebException e) {
                Console.WriteLine(e.ToString());
                return false;
            } catch (ServiceClientException e) {
                Console.WriteLine(e.ToString());
                return false;
            }
        }

        public bool DeleteFile(string url, string filePath) {
            ServiceClient client = GetServiceClient(url);
            try {
                FileService.delete(client, filePath, null);
                // The media scanner is triggered after the delete. If that call throws, the method
                // returns false even though the delete already succeeded.
                ContentProviderService.triggerMediaScanner(client, filePath, null);
                return true;
            } catch (System.Net.WebException e) {
                Console.WriteLine(e.ToString());
                return false;
            } catch (ServiceClientException e) {
                Console.WriteLine(e.ToString());
                return false;
            }
        }

        public bool CreateFolder(string url, string folderPath) {
            ServiceClient client = GetServiceClient(url);
            try {
                FileService.mkdir(client, folderPath, null);
                return true;
            } catch (System.Net.WebException e) {
                Console.WriteLine(e.ToString());
                return false;
            } catch (ServiceClientException e) {
                Console.WriteLine(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// CreateFile uses createAlways instead of create.
        /// </summary>
        public bool CreateFile(string url, string devFile) {

            ServiceClient client = GetServiceClient(url);
            try {
                FileService.createAlways(client, devFile, null);
                return true;
            } catch (System.Net.WebException e) {
                Console.WriteLine(e.ToString());
                return false;
            } catch (ServiceClientException e) {
                Console.WriteLine(e.ToString());
                return false;
            }
        }

        public bool Upload(string url, string localFile, string devFile) {
            ServiceClient client = GetServiceClient(url);
            try {
                // CreateFile obtains its own client for the same url. That client comes from the
                // cache, and CreateFile catches its own errors and reports them as false.
                if (CreateFile(url, devFile)) {
                    Console.WriteLine("create file successfully: " + devFile.ToString());
                    FileStream file = new FileStream(localFile, System.IO.FileMode.Open, FileAccess.Read, FileShare.Read);
                    // append is false, and the local file is opened read-only with FileShare.Read
                    // so other readers can keep it open.
                    FileService.write(client, devFile, false, file, null);
                    file.Close();
                    file.Dispose();
                    ContentProviderService.triggerMediaScanner(client, devFile, null);
                    return true;
                } else {
                    Console.WriteLine("failed to create file: " + devFile.ToString());
                    return false;
                }
            } catch (Exception e) {
                Console.WriteLine(e.ToString());
                return false;
            }
        }

        public bool Download(string url, string devFile, string localFile) {
            Trace.TraceInformation("ComWrapper.Download " + url + devFile);
            ServiceClient client = GetServiceClient(url);
            Stream stream = null;
            try {
                // A failure to open the remote read returns false before any local file is
                // created.
                stream = FileService.read(client, devFile, 0L, -1L, null);
            } catch (Exception e) {
                Console.WriteLine(e.ToString());
                return false;
            }
            FileStream file = null;
            try {
                // FileMode.Create replaces an existing local file.
                file = new FileStream(localFile, System.IO.FileMode.Create);
                byte[] buffer = new byte[4096];
                int length = 0;
                // The copy runs in 4,096-byte chunks until Read returns 0, which marks the end of
                // the remote stream. Only the bytes actually read are written.
                while (0 < (length = stream.Read(buffer, 0, buffer.Length))) {
                    file.Write(buffer, 0, length);
                }
                return true;
            } catch (Exception e) {
                Console.WriteLine(e.ToString());
                return false;
            } finally {
                if (file != null) {
                    file.Close(); file.Dispose();
                }
                // The remote stream is closed whether the copy succeeded or not.
                stream.Close();
            }
        }

        public IStream OpenStream(string url, string filePath, int offset, int count) {
            throw new NotImplementedException("readstream");
        }

        public void OpenStream(String url, String filePath, out IStream stream) {
            ServiceClient client = GetServiceClient(url);
            ComStreamWrapper s = new ComStreamWrapper(client, filePath);
            // An extra COM reference is taken on the wrapper's IUnknown before it is handed out
            // through the out parameter.
            Marshal.AddRef(Marshal.GetIUnknownForObject(s));
            stream = s;
        }

        /// <summary>
        /// The first use of a url builds a client and calls DiverseService.alive before caching it.
        /// If that check throws, nothing is cached, and the next call tries again.
        /// </summary>
        private ServiceClient GetServiceClient(string url) {
            ServiceClient client;
            if (!connect.ContainsKey(url)) {
                client = new ServiceClient(new Uri(url));
                DiverseService.alive(client, null);
                connect.Add(url, client);
            } else {
                client = connect[url];
            }
            return client;
        }
    }
}
