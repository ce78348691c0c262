// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// TranscoderTarget: the target side of a job of the plain engine: its folder path configurator, which keeps
// the folder the outputs are written to.
namespace NMTTranscoderLib
{
    internal class TranscoderTarget : INMTranscoderTarget, INMTranscoderConfiguratorFolderPath
    {
        internal string Folder { get; private set; }

        /// <summary>
        /// The folder path configurator; null for any other id.
        /// </summary>
        public object GetTargetConfigurator(string configuratorId)
        {
            return configuratorId == TranscoderSource.FolderPathId ? this : null;
        }

        public void SetPath(string path)
        {
            Folder = path;
        }
    }
}
