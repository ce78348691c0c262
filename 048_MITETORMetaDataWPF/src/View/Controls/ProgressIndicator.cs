namespace MITETOR.MetaDataWPF.View.Controls
{
    using System.Windows.Controls;

    /// <summary>
    /// A simple control that shows the processing
    /// dialog with expected provided content.
    /// </summary>
    public class ProgressIndicator : ContentControl
    {
    }
}
