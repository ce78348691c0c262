namespace Ellemex.Framework.Toolkit.TreeProvider
{
    /// <summary>
    /// Marks a node that stands for a special place of the tree.
    /// </summary>
    public enum SpecialPlace
    {
    }
}
