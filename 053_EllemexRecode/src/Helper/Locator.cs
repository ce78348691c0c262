/*
 * Maps main view mode strings to views and view models, and holds the logger behind one lazily
 * created shared instance. GetView and GetViewModel check the mode against the same fixed set of
 * strings. Job list and home views are built once per Locator and reused. Playback modes get a
 * fresh PlaybackView on each call, whose DataContext is the cached playback view model. Each view
 * model is created the first time its property is read.
 */
using System;
using System.Windows;
using Ellemex.Recode.Helper.Logs;
using Ellemex.Recode.Properties;
using Ellemex.Recode.ViewModels;
using Ellemex.Recode.Views;

namespace Ellemex.Recode.Helper
{
    public sealed class Locator
    {
        /// <summary>
        /// Lazy&lt;T&gt; without arguments builds the Locator through its public parameterless
        /// constructor, and its default thread-safe mode runs that constructor only once, even
        /// under concurrent first access.
        /// </summary>
        private static readonly Lazy<Locator> LazyInstance = new Lazy<Locator>();

		public RecodeSimpleLogger SimpleLogger
		{
			get; 
			private set; 
		}

		#region Singleton implementation
		/// <summary>
		/// Gets the single instance of this Locator class.
		/// </summary>
		public static Locator Instance
		{
			get
			{
				return LazyInstance.Value;
			}
		}

		/// <summary>
		/// The logger is created eagerly here, unlike the views and view models, so it exists as
		/// soon as Instance is first read.
		/// </summary>
		public Locator()
		{
			SimpleLogger = new RecodeSimpleLogger();
		}
		#endregion
		#region View
		/// <summary>
		/// Each Lazy builds its view with the parameterless constructor on the first read of Value
		/// and returns that same object afterwards.
		/// </summary>
		private Lazy<HomeView> _homeView = new Lazy<HomeView>();
		private Lazy<RipDvdJobListView> _ripDvdJobListView = new Lazy<RipDvdJobListView>();
		private Lazy<TranscodeVideoJobListView> _transcodeVideoJobListView = new Lazy<TranscodeVideoJobListView>();
		private Lazy<TranscodeAudioJobListView> _transcodeAudioJobListView = new Lazy<TranscodeAudioJobListView>();
        private Lazy<RipBDJobListView> _ripBDJobListView = new Lazy<RipBDJobListView>();
		
        /// <summary>
        /// Matching is exact and case-sensitive, and any other value, including null, returns null.
        /// For example, two calls with "MainViewMode.Home" return the same HomeView. Two calls with
        /// "MainViewMode.DiscPlayback" return two PlaybackViews sharing one DiscPlaybackVM.
        /// </summary>
        public FrameworkElement GetView(string Mode)
        {
            if (Mode == "MainViewMode.Home")
			{
				return _homeView.Value;
			}
			else if (Mode == "MainViewMode.DiscPlayback")
			{
				// A new PlaybackView is created on every call, and only its DataContext, the
				// cached DiscPlaybackVM, is shared between calls.
				var result = new PlaybackView();
				result.DataContext = DiscPlaybackVM;
				return result;
			}
            else if (Mode == "MainViewMode.BDPlayback")
            {
                var result = new PlaybackView();
                result.DataContext = this.BDPlaybackVM;
                return result;
            }
			else if (Mode == "MainViewMode.VideoPlayback")
			{
				var result = new PlaybackView();
				result.DataContext = VideoPlaybackVM;
				return result;			
			}
			else if (Mode == "MainViewMode.DiscRippingJobs")
			{
				return _ripDvdJobListView.Value;
			}
			else if (Mode == "MainViewMode.VideoTranscodingJobs")
			{
				return _transcodeVideoJobListView.Value;
			}
			else if (Mode == "MainViewMode.AudioTranscodingJobs")
			{
				return _transcodeAudioJobListView.Value;
			}
            else if (Mode == "MainViewMode.BDDiscRippingJobs")
            {
                return this._ripBDJobListView.Value;
            }
		    return null;
        }
        
        /// <summary>
        /// Uses the same mode strings as GetView and returns null for unknown ones; for playback
        /// modes it returns the instance GetView assigns as DataContext.
        /// </summary>
        public MainVMBase GetViewModel(string Mode)
        {		
			if (Mode == "MainViewMode.Home")
			{
				return HomeVM;
			}
			else if (Mode == "MainViewMode.DiscPlayback")
			{
				return DiscPlaybackVM;
			}
            else if (Mode == "MainViewMode.BDPlayback")
            {
                return this.BDPlaybackVM;
            }
			else if (Mode == "MainViewMode.DiscRippingJobs")
			{
				return RipDvdJobListVM;
			}
			else if (Mode == "MainViewMode.VideoTranscodingJobs")
			{
				return TranscodeVideoJobListVM;
			}
			else if (Mode == "MainViewMode.AudioTranscodingJobs")
			{
				return TranscodeAudioJobListVM;
			}
			else if (Mode == "MainViewMode.VideoPlayback")
			{
				return VideoPlaybackVM;
			}
            else if (Mode == "MainViewMode.BDDiscRippingJobs")
            {
                return this.RipBDJobListVM;
            }
            return null;
        }
		#endregion
		#region DataContext	
		/// <summary>
		/// Reading one of these properties, directly or through GetViewModel, first constructs the
		/// view model.
		/// </summary>
		private Lazy<MasterVM> _masterVM = new Lazy<MasterVM>();
		public MasterVM MasterVM
		{
			get {return _masterVM.Value;}
		}

        private Lazy<HomeVM> _homeVM = new Lazy<HomeVM>();
		public HomeVM HomeVM
		{
			get {return _homeVM.Value;}
		}
		
        private Lazy<RipDvdJobListVM> _ripDvdJobListVM = new Lazy<RipDvdJobListVM>();
		public RipDvdJobListVM RipDvdJobListVM
		{
            get { return _ripDvdJobListVM.Value; }
		}
		
        private Lazy<TranscodeVideoJobListVM> _transcodeVideoJobListVM = new Lazy<TranscodeVideoJobListVM>();
		public TranscodeVideoJobListVM TranscodeVideoJobListVM
		{
			get { return _transcodeVideoJobListVM.Value; }
		}
		
        private Lazy<TranscodeAudioJobListVM> _transcodeAudioJobListVM = new Lazy<TranscodeAudioJobListVM>();
		public TranscodeAudioJobListVM TranscodeAudioJobListVM
		{
			get { return _transcodeAudioJobListVM.Value; }
		}
        
        private Lazy<RipBDJobListVM> _ripBDJobListVM = new Lazy<RipBDJobListVM>();
        public RipBDJobListVM RipBDJobListVM
        {
            get { return this._ripBDJobListVM.Value; }
        }
		
        private Lazy<DiscPlaybackVM> _discPlaybackVM = new Lazy<DiscPlaybackVM>();
		public DiscPlaybackVM DiscPlaybackVM
		{
			get { return _discPlaybackVM.Value; }
		}
		
        private Lazy<BDPlaybackVM> _bdPlaybackVM = new Lazy<BDPlaybackVM>();
        public BDPlaybackVM BDPlaybackVM
        {
            get { return this._bdPlaybackVM.Value; }
        }

        private Lazy<VideoPlaybackVM> _videoPlaybackVM = new Lazy<VideoPlaybackVM>();
		public VideoPlaybackVM VideoPlaybackVM
		{
			get { return _videoPlaybackVM.Value; }
		}
        #endregion
    }
}
