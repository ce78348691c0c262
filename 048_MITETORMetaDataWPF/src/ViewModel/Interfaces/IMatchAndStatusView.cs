using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace MITETOR.MetaDataWPF.ViewModel.Interfaces
{
	/// <summary>
	/// One view that shows either status text or a list of matches, with visibility switching
	/// between the two.
	/// </summary>
	public interface IMatchAndStatusView
	{
		// Events
		event Action<string> MatchSelectionDidChange;

		// Properties
		string Status
		{
			get;
			set;
		}

		string SelectedMatch
		{
			get;
			set;
		}

		IList<string> Matches
		{
			get;
		}

		Visibility StatusVisibility
		{
			get;
		}

		Visibility MatchVisibility
		{
			get;
		}

		// Operations
		/// <summary>
		/// When called, this operation will force the view into match list mode from the status view mode.
		/// </summary>
		void SwitchToMatchList();
	}
}
