// Stands in for the native burn engine's interop (BurnAPILib): the data compilation's own members.
namespace BurnAPILib
{
    public interface IDataCompilation
    {
        INode RootNode { get; }
        IFSSettings FSSettings { get; }
    }
}
