namespace Ellemex.Framework.Burn.ViewModel
{
    /// <summary>
    /// A folder node; IconManager gives every folder node the shell's folder icon.
    /// </summary>
    public abstract class VXSFolderNode : VXSNode
    {
    }
}
