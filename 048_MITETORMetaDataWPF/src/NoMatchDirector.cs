namespace MITETOR.MetaDataWPF
{
    using MITETOR.MetaDataWPF.Interface;
    using MITETOR.MetaDataWPF.View.Interfaces;
    using MITETOR.MetaDataWPF.ViewModel.Interfaces;
    using MITETOR.Utils.Client.Abstract;
    using MITETOR.Utils.Client.Interface;
    using System;

    /// <summary>
    /// Directs the yes or no window shown when no disc matched, forwarding the view model's two
    /// buttons through this director's events.
    /// </summary>
    public class NoMatchDirector : BaseDirector<IWindow, INoMatchViewModel>, INoMatchDirector
    {
        #region Event
        public event Action YesButtonPressed;
        public event Action NoButtonPressed;
        #endregion 

        #region Properties 
        
        /// <summary>
        /// Contains the mechanism to create IWindow instances
        /// </summary>
        private IViewFactory ViewFactory { get; set; }
        /// <summary>
        /// Contains the mechanism create INoMatchViewModel instances
        /// </summary>
        private IViewModelFactory ViewModelFactory { get; set; }
                
        /// <summary>
        /// Contains the IViewModel instance against which to compose the view
        /// </summary>
        private INoMatchViewModel ViewModel { get; set; }

        #endregion 

        #region Constructor

        public NoMatchDirector(IViewFactory viewFactory, IViewModelFactory viewModelFactory)
        {
            this.ViewFactory = viewFactory;
            this.ViewModelFactory = viewModelFactory;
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

            // Removes the same delegates attached in CreateViewModel; the null check above makes a
            // repeated cleanup do nothing.
            this.ViewModel.YesButtonPressed -= this.YesButtonPressed;
            this.ViewModel.NoButtonPressed -= this.NoButtonPressed;
            this.ViewModel = null;
        }
        
        /// <summary>
        /// Constructs the INoMatchViewModel instance according the needs of the implementing director
        /// </summary>
        /// <param name="args">not used</param>
        /// <returns>A constructed and INoMatchViewModel instance</returns>
        protected override INoMatchViewModel CreateViewModel(params object[] args)
        {
            // Any arguments passed in are ignored; this view needs no data.
            this.ViewModel = ViewModelFactory.CreateNoMatchViewModel();
            // The event's current handlers are attached now, so handlers added to this director
            // afterwards never reach the view model.
            this.ViewModel.YesButtonPressed += this.YesButtonPressed;
            this.ViewModel.NoButtonPressed += this.NoButtonPressed;
            return this.ViewModel;
        }

        /// <summary>
        /// Creates the view that this director is instantiating
        /// </summary>
        /// <param name="viewModel">The view model to associate with this view</param>
        /// <returns>The newly instantiated view</returns>
        protected override IWindow CreateView(INoMatchViewModel viewModel)
        {
            return ViewFactory.CreateNoMatchView(viewModel);
        }

        #endregion 
    }
}
