// Stand-in for the native NMDataServices component's COM interop: the object that OpenUriAs returns for
// "NMDS.Accessor.GetObjectMetaData" on a local file. The native tag reader and writer are not
// available here: a file that was never written through this accessor reads as having no tags, and
// metadata written with SetObjectMetaData is kept in memory for this process under the file's full
// path and read back by every later accessor for that file.
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using NMCoFoundationLib;

namespace NMDataServicesLib
{
    internal class NMDSObjectMetaDataAccessor : INMDSGetObjectMetaData, INMDSSetObjectMetaData
    {
        private static readonly Dictionary<string, Dictionary<string, object>> Store = new Dictionary<string, Dictionary<string, object>>();

        private readonly string _path;

        public NMDSObjectMetaDataAccessor(string path)
        {
            _path = Path.GetFullPath(path);
        }

        public INMCFMediaObjectMetaData GetObjectMetaData(uint flags)
        {
            lock (Store)
            {
                Dictionary<string, object> stored;
                var values = Store.TryGetValue(_path, out stored) ? new Dictionary<string, object>(stored) : new Dictionary<string, object>();
                return new NMDSMediaObjectMetaData(new NMDSPropertyContainer(values));
            }
        }

        public void SetObjectMetaData(uint flags, INMCFMediaObjectMetaData metaData)
        {
            var container = metaData == null ? null : metaData.GetGeneralMetaData() as NMDSPropertyContainer;
            if (container == null)
            {
                // E_INVALIDARG: only metadata this stand-in handed out can be written back.
                throw new COMException("The metadata was not created by NMDataServices.", unchecked((int)0x80070057));
            }
            lock (Store)
            {
                Store[_path] = new Dictionary<string, object>(container.Values);
            }
        }
    }
}
