namespace Ellemex.Framework.Toolkit.TreeProvider
{
    /// <summary>
    /// A node of a browsing tree as the node filters see it.
    /// </summary>
    public interface INodeInfo
    {
        NodeAttributes Attrib { get; }
    }
}
