namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// The list of a task dialog: how high its entries are in all, so that the list can be sized.
    /// </summary>
    public class TaskListVM : ViewModelBase
    {
        /// <summary>
        /// The sum of the height factors of the entries added (1 for a one-line entry).
        /// </summary>
        public int TotalItemHeightFactor { get; private set; }

        /// <summary>
        /// An entry of the given height factor was added.
        /// </summary>
        public void AddedButtonInfo(int itemHeightFactor)
        {
            TotalItemHeightFactor += itemHeightFactor;
            ReportPropertyChanged("TotalItemHeightFactor");
        }
    }
}
