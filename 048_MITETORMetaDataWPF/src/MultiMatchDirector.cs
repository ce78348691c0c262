namespace MITETOR.MetaDataWPF
{
    using MITETOR.MetaDataWPF.Interface;
    using MITETOR.MetaDataWPF.View;
    using MITETOR.MetaDataWPF.View.Interfaces;
    using MITETOR.MetaDataWPF.ViewModel;
    using MITETOR.MetaDataWPF.Data;
    using MITETOR.MetaDataWPF.ViewModel.Interfaces;
    using MITETOR.Utils.Client.Abstract;
    using MITETOR.Utils.Client.Interface;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// Directs the window where the user picks one of several matching discs; the view model's
    /// accept, cancel and submit buttons are forwarded through this director's events.
    /// </summary>
    public class MultiMatchDirector : BaseDirector<IWindow, IMultiMatchViewModel>, IMultiMatchDirector
    {
        #region Event

        public event Action AcceptButtonPressed;
        public event Action CancelButtonPressed;
        public event Action SubmitButtonPressed;

        #endregion 

        #region Properties 

        /// <summary>
        /// Contains the mechanism to create DiscInfo instances from SimpleDiscInfo
        /// </summary>
        private IDiscInfoFactory DiscInfoFactory { get; set; }
        /// <summary>
        /// Contains the mechanism to create IWindow instances
        /// </summary>
        private IViewFactory ViewFactory { get; set; }
        /// <summary>
        /// Contains the mechanism create IMultiMatchViewModel instances
        /// </summary>
        private IViewModelFactory ViewModelFactory { get; set; }
        /// <summary>
        /// Contains the IViewModel instance against which to compose the view
        /// </summary>
        private IMultiMatchViewModel ViewModel { get; set; }
        /// <summary>
        /// Contains the image resource provider instance
        /// </summary>
        private IImageResourceProvider ImageResourceProvider { get; set; }
        
        #endregion 

        #region Constructor

        public MultiMatchDirector(IViewFactory viewFactory, IViewModelFactory viewModelFactory, IDiscInfoFactory discInfoFactory, IImageResourceProvider imageResourceProvider)
        {
            this.DiscInfoFactory = discInfoFactory;
            this.ViewFactory = viewFactory;
            this.ViewModelFactory = viewModelFactory;
            this.ImageResourceProvider = imageResourceProvider;
        }

        #endregion 

        #region Methods 
        
        /// <summary>
        /// Called when released, this allows it to unhook any objects
        /// </summary>
        protected override void PerformCleanup()
        {
            if (this.ViewModel == null)
            {
                return;
            }

            // The same delegates attached in CreateViewModel are removed here; handlers added to
            // the events after composition were never attached, and removing them has no effect.
            this.ViewModel.AcceptButtonPressed -= this.AcceptButtonPressed;
            this.ViewModel.CancelButtonPressed -= this.CancelButtonPressed;
            this.ViewModel.SubmitButtonPressed -= this.SubmitButtonPressed;
            // Clearing the view model makes a second cleanup return early, and a later
            // SelectedCDIndex call throw.
            this.ViewModel = null;
        }

        /// <summary>
        /// Not supported; the overload taking the disc list and genres must be used
        /// </summary>
        /// <param name="showModal">Show as a modal window</param>
        /// <param name="owner">The window to become this view's owner</param>
        public override void ComposeView(bool showModal, Window owner)
        {
            // This overload cannot supply the disc list and genres that CreateViewModel requires,
            // so it is blocked.
            throw new NotSupportedException("Please call ComposeView(bool, Window, IList<SimpleDiscInfo>)");
        }
        
        /// <summary>
        /// Constructs the IMultiMatchViewModel instance according the needs of the implementing director
        /// </summary>
        /// <param name="args">arguments to contain (IList<SimpleDiscInfo>, IDictionary<string, string)</param>
        /// <returns>A constructed and IMultiMatchViewModel instance</returns>
        protected override IMultiMatchViewModel CreateViewModel(params object[] args)
        {
            // Exactly two arguments are expected: the disc list first, the genres second, in the
            // order ComposeView passes them.
            if (args.Count() != 2)
            {
                throw new ArgumentException();
            }

            IList<SimpleDiscInfo> simpleDiscInfoList = args[0] as IList<SimpleDiscInfo>;
            // Genres may be null or of another type without error; only the disc list is checked.
            IDictionary<string, string> genres = args[1] as IDictionary<string, string>;

            if(simpleDiscInfoList == null)
            {
                throw new ArgumentException();
            }
            // Each disc becomes a DiscInfo in the same order, so a view model index maps back to
            // the same position in the list passed in.
            List<DiscInfo> discInfoList = simpleDiscInfoList.Select((disc, index) =>

                 DiscInfoFactory.CreateDiscInfo(disc.MetaData, disc.Tracks)).ToList();
            this.ViewModel = ViewModelFactory.CreateMultiMatchViewModel(discInfoList, genres, ImageResourceProvider);
            // The handlers are captured here, at composition, so anything added to this director's
            // events after this point does not reach the view model.
            this.ViewModel.AcceptButtonPressed += this.AcceptButtonPressed;
            this.ViewModel.CancelButtonPressed += this.CancelButtonPressed;
            this.ViewModel.SubmitButtonPressed += this.SubmitButtonPressed;
            return this.ViewModel;
        }

        /// <summary>
        /// Creates the view that this director is instantiating
        /// </summary>
        /// <param name="viewModel">The view model to associate with this view</param>
        /// <returns>The newly instantiated view</returns>
        protected override IWindow CreateView(IMultiMatchViewModel viewModel)
        {
            return ViewFactory.CreateMultiMatchView(viewModel);
        }

        #endregion

        #region IMultiMatchDirector
        /// <summary>
        /// This method will compose the view for the given discs and genres
        /// </summary>
        /// <param name="showModal">Show as a modal window</param>
        /// <param name="owner">The window to become this view's owner</param>
        /// <param name="simpleDiscInfoList">The list SimpleDiscInfo instances being displayed</param>
        /// <param name="genres">The list of genres</param>
        public void ComposeView(bool showModal, Window owner, IList<SimpleDiscInfo> simpleDiscInfoList, IDictionary<string, string> genres)
        {
            // The arguments go in as an explicit array so their order matches what CreateViewModel
            // reads.
            base.ComposeView(showModal, owner, new object[]{simpleDiscInfoList, genres});
        }

        /// <summary>
        /// Returns the view model's selected index, which refers to the disc list given to
        /// ComposeView. It throws if called before composition or after cleanup.
        /// </summary>
        public int SelectedCDIndex()
        {
            return this.ViewModel.SelectedIndex;
        }


        #endregion 
    }
}
