namespace Ellemex.Framework.Toolkit.TreeProvider
{
    /// <summary>
    /// Decides which tree nodes are shown. Clone gives an independent copy of the filter.
    /// </summary>
    public interface INodeFilter
    {
        bool Allow(INodeInfo node);
        INodeFilter Clone();
    }
}
