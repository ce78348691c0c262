/*
 * Runs the disc metadata edit dialog. The public eight-argument ComposeView packs the disc info,
 * genre map, role-list maps, ensemble types and instrument lists into one object array for the
 * base director. CreateViewModel unpacks them in that same order, builds an editable disc info and
 * the view model, and wires the button events. It also loads the genre and role-list maps into the
 * simple-disc-info factory, so GetDiscInfo, which converts the edited data back, only gives a
 * result after composition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MITETOR.MetaDataWPF.Data;
using MITETOR.MetaDataWPF.Interface;
using MITETOR.MetaDataWPF.View.Interfaces;
using MITETOR.MetaDataWPF.ViewModel.Interfaces;
using MITETOR.Utils.Client.Abstract;
using MITETOR.Utils.Client.Interface;
using MITETORMetaDataLib;

namespace MITETOR.MetaDataWPF
{
	public class EditMetaDataDirector : BaseDirector<IWindow, IEditMetaDataViewModel>, IEditMetaDataDirector
	{
		/// <summary>
		/// Backing delegates for the public events. CreateViewModel subscribes their current values
		/// to the view model, so handlers must be attached to the director before ComposeView to be
		/// forwarded.
		/// </summary>
		private event Action _AcceptButtonPressed;
		private event Action _CancelButtonPressed;
		private event Action _AdvancedButtonPressed;
		
		private IDiscInfoFactory DiscInfoFactory { get; set; }
		private IViewFactory ViewFactory { get; set; }
		private IViewModelFactory ViewModelFactory { get; set; }
		
		private IEditMetaDataViewModel ViewModel { get; set; }
		
		private ISimpleDiscInfoFactory SimpleDiscInfoFactory { get; set; }
		
		#region dependency injection
		public EditMetaDataDirector(IViewFactory viewFactory, IViewModelFactory viewModelFactory, IDiscInfoFactory discInfoFactory, ISimpleDiscInfoFactory simpleDiscInfoFactory)
		{
			DiscInfoFactory = discInfoFactory;
			
			ViewFactory = viewFactory;
			ViewModelFactory = viewModelFactory;
			SimpleDiscInfoFactory = simpleDiscInfoFactory;
		}
		#endregion
		
		protected override void PerformCleanup()
		{
			// Nothing was subscribed if no view model was built, so cleanup before composition
			// does nothing.
			if (ViewModel == null) {
				return;
			}
			
			ViewModel.AcceptButtonPressed -= _AcceptButtonPressed;
			ViewModel.CancelButtonPressed -= _CancelButtonPressed;
			ViewModel.AdvancedButtonPressed -= _AdvancedButtonPressed;
		}
		
		public override void ComposeView(bool showModal, System.Windows.Window owner)
		{
			// Always throws so callers cannot compose without the disc data; the eight-argument
			// overload must be used instead.
			throw new NotSupportedException("Please call ComposeView(bool, Window, SimpleDiscInfo, IDictionary<string, string>), IList<string>, IList<string>");
		}
		
		protected override IEditMetaDataViewModel CreateViewModel (params object[] args)
		{
			// The six positional arguments come from the public ComposeView overload: disc info,
			// genres, ensemble map, instrument map, ensemble types, instruments.
			if (args.Count() != 6) {
				throw new ArgumentException();
			}
			var simpleDiscInfo = args[0] as Data.SimpleDiscInfo;
			IDictionary<string, string> genres = args[1] as IDictionary<string, string>;			
			IDictionary<string, NOSMDRolelistType> ensembleMap = args[2] as IDictionary<string, NOSMDRolelistType>;
			IDictionary<string, NOSMDRolelistType> instrumentMap = args[3] as IDictionary<string, NOSMDRolelistType>;
			IList<string> ensembleTypes = args[4] as IList<string>;
			IDictionary<string, IList<string> > instruments = args[5] as IDictionary<string, IList<string> >;

			// Only the disc info and genres are required. The other four may be null, and an
			// argument of the wrong type also becomes null through the as cast instead of
			// throwing.
			if (simpleDiscInfo == null || genres == null) {
				throw new ArgumentException();
			}
						
			var discInfo = DiscInfoFactory.CreateDiscInfo(simpleDiscInfo.MetaData, simpleDiscInfo.Tracks);
			
			// The maps are stored on the factory so the later GetDiscInfo conversion can use them.
			SimpleDiscInfoFactory.Genres = genres;
			SimpleDiscInfoFactory.RolelistTypeForEnsembleTypes = ensembleMap;
			SimpleDiscInfoFactory.RolelistTypeForInstruments = instrumentMap;
			
			ViewModel = ViewModelFactory.CreateEditMetaDataViewModel(discInfo, genres, ensembleTypes, instruments);
			
			ViewModel.AcceptButtonPressed += _AcceptButtonPressed;
			ViewModel.CancelButtonPressed += _CancelButtonPressed;
			ViewModel.AdvancedButtonPressed += _AdvancedButtonPressed;
			
			return ViewModel;
		}

		protected override IWindow CreateView (IEditMetaDataViewModel viewModel)
		{
			return ViewFactory.CreateEditMetaDataView(viewModel);
		}

		#region IEditMetaDataDirector implementation
		public event Action AcceptButtonPressed {
			add { _AcceptButtonPressed += value; }
			remove { _AcceptButtonPressed -= value; }
		}
		
		public event Action CancelButtonPressed {
			add { _CancelButtonPressed += value; }
			remove { _CancelButtonPressed -= value; }
		}
		
		public event Action AdvancedButtonPressed {
			add { _AdvancedButtonPressed += value; }
			remove { _AdvancedButtonPressed -= value; }
		}

		public bool ShouldSubmitToGraceNote {
			// Before a view model exists, the getter reports false and the setter is ignored.
			get { return (ViewModel == null) ? false : ViewModel.WillSubmitToGN; }
			set { if (ViewModel != null) { ViewModel.WillSubmitToGN = value; } }
		}
		
		public void ComposeView(bool showModal, System.Windows.Window owner, SimpleDiscInfo simpleDiscInfo, IDictionary<string, string> genres, IDictionary<string, NOSMDRolelistType> ensembleMap, IDictionary<string, NOSMDRolelistType> instrumentMap, IList<string> ensembleTypes, IDictionary<string, IList<string> > instruments)
		{
			base.ComposeView(showModal, owner, new object[] { simpleDiscInfo, genres, ensembleMap, instrumentMap, ensembleTypes, instruments });
		}
		
		public INOSMDDiscInfo GetDiscInfo ()
		{
			// Null until CreateViewModel has run; after that, the view model's edited raw disc
			// info is converted with the factory primed in CreateViewModel.
			return (ViewModel == null) ? null : SimpleDiscInfoFactory.CreateSimpleDiscInfo(ViewModel.RawDiscInfo);
		}
		#endregion
	}
}
