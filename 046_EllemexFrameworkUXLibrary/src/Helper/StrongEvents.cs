using System;
using System.Collections.Generic;
using System.Windows;
using Toolkit = Ellemex.Framework.Toolkit;


namespace Ellemex.Framework.UXLibrary.Helper {
	/* IEventsFilter implementations */

	#region BlackWhiteNameTextEventsFilter

	/// <summary>
	/// Filters event names using whitelists and blacklists
	/// </summary>
	internal class BlackWhiteNameTextEventsFilter : Toolkit.BlackWhiteStringFilter, IEventsFilter {
		#region IEventsFilter implementation

		/// <summary>
		/// Decides on the routed event's name alone, using the inherited whitelist and blacklist
		/// rules.
		/// </summary>
		public bool Allow (RoutedEvent e) {
			string eventName = e.Name;

			return base.Allow (eventName);
		}
		
		/// <summary>
		/// The sender is ignored; only the routed event is checked.
		/// </summary>
		public bool Allow (object sender, RoutedEventArgs e) {
			return Allow (e.RoutedEvent);
		}
		
		#endregion
		#region ICloneable implementation
		
		/// <summary>
		/// Copies the list entries into a new filter so that later changes to either filter do not
		/// affect the other.
		/// </summary>
		public IEventsFilter Clone () {
			BlackWhiteNameTextEventsFilter clone = new BlackWhiteNameTextEventsFilter ();
			clone.AddToWhitelist (Whitelist);
			clone.AddToBlacklist (Blacklist);

			return clone;
		}

		#endregion
	}

	#endregion

	#region TypeTextEventsFilter

	/// <summary>
	/// Filters names if type of event sender matches type of the
	/// TypeTextEventsFilter.TypeFilter variable. If tag does not match type then RoutedEvent
	/// neme is not checked.
	/// </summary>
	internal class TypeTextEventsFilter : IEventsFilter {
		/// <summary>
		/// Applies the name filter only to events whose sender is TypeFilter or a subclass of it;
		/// events from all other senders pass.
		/// </summary>
		public TypeTextEventsFilter () {
			EventTextFilter = new BlackWhiteNameTextEventsFilter ();
		}

		#region IEventsFilter implementation

		/// <summary>
		/// Without a sender the type cannot be checked, so every event passes.
		/// </summary>
		public bool Allow (RoutedEvent e) {
			return true;
		}
		
		public bool Allow (object sender, RoutedEventArgs e) {
			bool allow = true;

			//the filter now allow stayting in a class derived from TextBoxBase
			if ( (sender.GetType () == TypeFilter) || (sender.GetType().IsSubclassOf(TypeFilter)) ){
				allow = EventTextFilter.Allow (e.RoutedEvent);
			}
			return allow;

		}

		#endregion
		#region ICloneable implementation

		/// <summary>
		/// Shares the same Type but deep-copies the name filter.
		/// </summary>
		public virtual IEventsFilter Clone () {
			TypeTextEventsFilter clone = new TypeTextEventsFilter ();
			clone.TypeFilter = TypeFilter;
			if (EventTextFilter != null) {
				clone.EventTextFilter = (BlackWhiteNameTextEventsFilter) EventTextFilter.Clone ();
			}
			return clone;
		}

		#endregion
		#region public Properties

		public BlackWhiteNameTextEventsFilter EventTextFilter {get; set;}
		public Type TypeFilter {get; set;}
		#endregion
	}

	#endregion

	#region TextTypeEventsFilter

	/// <summary>
	/// Filters texts only if sender type does not match given TypeFilter. I.e. within none sender
	/// types, only sender of type TypeFilter are allowed to pass.
	/// </summary>
	internal class TextTypeEventsFilter : IEventsFilter {
		/// <summary>
		/// Inverse of TypeTextEventsFilter: an event blocked by the name filter still passes when
		/// its sender is TypeFilter or a subclass.
		/// </summary>
		public TextTypeEventsFilter () {
			EventTextFilter = new BlackWhiteNameTextEventsFilter ();
		}

		#region IEventsFilter implementation

		public bool Allow (RoutedEvent e) {
			return true;
		}
		
		public bool Allow (object sender, RoutedEventArgs e) {
			bool allow = true;
			// The sender's type is inspected only when the name filter rejects the event, so a
			// null sender is harmless for allowed names.
			if (!EventTextFilter.Allow (e.RoutedEvent)) {
				//the filter now allow stayting in a class derived from TextBoxBase
				if ( (sender.GetType () == TypeFilter) || (sender.GetType().IsSubclassOf(TypeFilter)) ){
					allow = true;
				}
				else {
					allow = false;
				}
			}
			return allow;

		}

		#endregion

		#region ICloneable implementation

		public virtual IEventsFilter Clone () {
			TextTypeEventsFilter clone = new TextTypeEventsFilter ();
			clone.TypeFilter = TypeFilter;
			if (EventTextFilter != null) {
				clone.EventTextFilter = (BlackWhiteNameTextEventsFilter) EventTextFilter.Clone ();
			}
			return clone;
		}

		#endregion

		#region public Properties

		public BlackWhiteNameTextEventsFilter EventTextFilter {get; set;}
		public Type TypeFilter {get; set;}
		#endregion
	}

	#endregion

	#region CompositeEventsFilter

	/// <summary>
	/// Composite event filter. It allows combining serveral filters into one. 
	/// </summary>
	public class CompositeEventsFilter : IEventsFilter {
		/// <summary>
		/// Filters run in the order they were added; the first to reject short-circuits the rest.
		/// </summary>
		List <IEventsFilter> filters = new List <IEventsFilter> ();

		#region IStrongEventsFilter implementation

		/// <summary>
		/// An empty composite allows every event.
		/// </summary>
		public virtual bool Allow (object sender, RoutedEventArgs e) {
			bool allow = true;
			
			foreach (IEventsFilter filter in filters) {
				if (!filter.Allow (sender, e)) {
					allow = false;
					break;
				}
			}
			
			return allow;
		}

		public virtual bool Allow (RoutedEvent e) {
			bool allow = true;
			
			foreach (IEventsFilter filter in filters) {
				if (!filter.Allow (e)) {
					allow = false;
					break;
				}
			}
			
			return allow;
		}

		#endregion

		#region ICloneable implementation

		/// <summary>
		/// Each child filter is cloned, so the copy shares no filter instances with the original.
		/// </summary>
		public virtual IEventsFilter Clone () {
			CompositeEventsFilter clone = new CompositeEventsFilter ();
			foreach (IEventsFilter filter in filters) {
				clone.AddFilter (filter.Clone ());
			}

			return clone;
		}

		#endregion

		#region public Methods

		/// <summary>
		/// Adds filter to composite
		/// </summary>
		/// <param name="filter">Filter to add</param>
		public void AddFilter (IEventsFilter filter) {
			// Null filters are silently ignored.
			if (filter != null) {
				filters.Add (filter);
			}
		}

		#endregion
	}

	#endregion
	
	#region UserStatisticsEventsFilter

	/// <summary>
	/// Composite user defined filter. It is defined as composite filter, i.e. it compounds from fully defined filters.
	/// One bwlist: to exclude user events
	/// </summary>
	internal class UserStatisticsEventsFilter : CompositeEventsFilter {
		#region Constructors

		/// <summary>
		/// The list entries are name parts such as "Mouse" and "Key"; how they match full event
		/// names depends on BlackWhiteStringFilter.
		/// </summary>
		public UserStatisticsEventsFilter () {
			//init black list - this list defines user action that should be ignore - all by this init
			BlackWhiteNameTextEventsFilter blackWhiteListForUserActions = new BlackWhiteNameTextEventsFilter ();
			List <string> userActionsBlackList        = new List <string> ();
			//type of events to ignore
			userActionsBlackList.Add ("GotFocus");
			userActionsBlackList.Add ("ContextMenu");
			userActionsBlackList.Add ("IsSelectedChanged");
			userActionsBlackList.Add ("Key");
			userActionsBlackList.Add ("KeyboardFocus");
			userActionsBlackList.Add ("Mouse");
			userActionsBlackList.Add ("QueryCursor");
			userActionsBlackList.Add ("Preview");
			userActionsBlackList.Add ("RequestBringIntoView");
			userActionsBlackList.Add ("SelectionChanged");
			userActionsBlackList.Add ("SizeChanged");
			userActionsBlackList.Add ("Stylus");
			userActionsBlackList.Add ("TextInput");
			userActionsBlackList.Add ("ToolTip");
			userActionsBlackList.Add ("Unloaded");
			userActionsBlackList.Add ("Unselected");
			userActionsBlackList.Add ("Loaded");
			blackWhiteListForUserActions.AddToBlacklist(userActionsBlackList);
			AddFilter (blackWhiteListForUserActions);

			// LostFocus is rejected except when it comes from a TextBoxBase-derived sender, which
			// keeps text box focus loss in the statistics.
			TextTypeEventsFilter blackListTextBoxesGotFucus = new TextTypeEventsFilter();
			blackListTextBoxesGotFucus.TypeFilter = typeof(System.Windows.Controls.Primitives.TextBoxBase);
			List <string> myList = new List <string> ();
			myList.Add("LostFocus");
			blackListTextBoxesGotFucus.EventTextFilter.AddToBlacklist(myList);
			AddFilter(blackListTextBoxesGotFucus);
		}

		#endregion
	}

	#endregion
}
