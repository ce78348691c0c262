// Stands in for the native burn engine's interop (BurnAPILib): a file or folder of a data compilation.
namespace BurnAPILib
{
    /// <summary>
    /// A file or folder in a data compilation. Children are reached through FirstChild and then Next.
    /// The fill mode is the numeric value of the view model's DirectoryFillMode.
    /// </summary>
    public interface INode
    {
        string Name { get; set; }
        ulong Size { get; }
        bool IsFolder { get; }
        string SourcePath { get; }
        INode FirstChild { get; }
        INode Next { get; }
        INode AddFolder(string Name, int FillMode);
        INode AddFile(string SourcePath, int FillMode);
        void Remove();
    }
}
