// Stands in for the native burn engine (BurnAPILib.DataCompilation): files and folders in an in-memory
// node tree, with the volume name as its only file system setting.
namespace BurnAPILib
{
    using System.Collections.Generic;
    using System.Linq;

    public class DataCompilation : Compilation, IDataCompilation, IFSSettings
    {
        private readonly Node root = new Node("");

        public DataCompilation()
        {
            VolumeName = "";
        }

        public INode RootNode
        {
            get { return root; }
        }

        public IFSSettings FSSettings
        {
            get { return this; }
        }

        public string VolumeName { get; set; }

        internal override IList<string> SourceFiles
        {
            get { return root.Files().Select(file => file.SourcePath).ToList(); }
        }

        internal override string Label
        {
            get { return VolumeName; }
        }
    }
}
