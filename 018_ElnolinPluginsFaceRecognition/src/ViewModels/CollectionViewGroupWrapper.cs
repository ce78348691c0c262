using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Ellemex.Framework.MediaLibrary;
using EvdaZa;
using Elnolin.Plugins.FaceRecognition.Helpers;

namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
	/// <summary>
	/// Wrap a .NET CollectionViewGroup instance.
	/// </summary>
	public class CollectionViewGroupWrapper : INotifyPropertyChanged, IVirtualizingAware
	{
		private CollectionViewGroup group;
		private long personKey;
		private bool isMarked;

		public CollectionViewGroupWrapper(CollectionViewGroup group)
		{
			if (group == null)
			{
				throw new ArgumentNullException("group");
			}

			// The person key is read from the first item here and is not updated if the group's
			// items change later.
			if (!group.Items.Any())
			{
				throw new ArgumentException("Empty group");
			}

			this.group = group;
			// The first item must be a FaceItemViewModel, or the cast throws InvalidCastException.
			this.personKey = ((FaceItemViewModel)group.Items[0]).PersonKey;
		}

		/// <summary>
		/// Retrieves the grouping kind of this .
		/// GroupingKind.NamedPerson: The UI header is set to person name
		/// GroupingKind.UnnamedPerson: The UI header is set to the first image in group.
		/// </summary>
		public FacePersonGroupingKind GroupingKind
		{
			get
			{
				if (!Items.Any())
				{
					return FacePersonGroupingKind.UnnamedPerson;
				}

				// Only the first item decides the kind; names on other items are not checked.
				var dataModel = (FaceItemViewModel)Items[0];

				if (!string.IsNullOrEmpty(dataModel.PersonName))
				{
					return FacePersonGroupingKind.NamedPerson;
				}

				return FacePersonGroupingKind.UnnamedPerson;
			}
		}

		/// <summary>
		/// Get person key of the group item.
		/// </summary>
		public long PersonKey
		{
			get
			{
				return personKey;
			}
		}

		/// <summary>
		/// Returns person name of this group.
		/// </summary>
		public string PersonName
		{
			get
			{
				if (KeyItem != FaceItemViewModel.Empty)
				{
					return KeyItem.PersonName;
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// The underlying CollectionViewGroup instance,
		/// which is the group itself.
		/// </summary>
		public CollectionViewGroup Group
		{
			get
			{
				return group;
			}
		}

		/// <summary>
		/// Return count of image of this group.
		/// </summary>
		public int ItemCount
		{
			get
			{
				return Items.Count;
			}
		}

		/// <summary>
		/// Returns the group's face items.
		/// </summary>
		public ReadOnlyObservableCollection<object> Items
		{
			get
			{
				return group.Items;
			}
		}

		/// <summary>
		/// Get first item in the group as a key item.
		/// </summary>
		public FaceItemViewModel KeyItem
		{
			get
			{
				FaceItemViewModel ret = null;
				if (group.Items.Any())
				{
					ret = (FaceItemViewModel)group.Items[0];
				}

				// Never returns null, so callers can compare against Empty instead.
				return ret == null ? FaceItemViewModel.Empty : ret;
			}
		}

		/// <summary>
		/// The name of the group (either persons name or DateTime, depending on contained info)
		/// </summary>
		public object Name
		{
			get
			{
				return group.Name;
			}
		}

		/// <summary>
		/// Indicates wether all file items within the group are marked or not.
		/// </summary>
		public bool IsMarked
		{
			get
			{
				if (!group.Items.Any())
				{
					isMarked = false;
				}

				if (GroupingKind == FacePersonGroupingKind.NamedPerson)
				{
					// Ignore all hidden faces.
					isMarked = group.Items.OfType<FaceItemViewModel>()
									.Where(item => item.FaceKind != FaceState.FaceState_Hide)
									.All(item => item.IsMarked);
				}
				else
				{  // only one person, include hidden faces
					isMarked = group.Items.OfType<FaceItemViewModel>().All(item => item.IsMarked);
				}

				return isMarked;
			}
		}

		/// <summary>
		/// Count of confirmed faces in group.
		/// </summary>
		public int Confirmed
		{
			get
			{
				// Counts all items in the group, with no offline filtering.
				return group.Items.OfType<FaceItemViewModel>().Where(item => item.IsConfirmed).Count();
			}
		}

		/// <summary>
		/// Count of suggested faces in group.
		/// </summary>
		public int Suggested
		{
			get
			{
				return group.Items.OfType<FaceItemViewModel>().Where(item => item.IsSuggested).Count();
			}
		}

		public ICommand DeleteCommand
		{
			get
			{
				// A new command is created on every read.
				return new GenericCommand()
				{
					ExecuteCallback = delegate
					{
						FacesBrowsingViewModel.DeletePersons(new List<CollectionViewGroupWrapper>() { this });
					}
				};
			}
		}

		//////////////////////////////////////////////////////////////
		// INotifyPropertyChanged
		//////////////////////////////////////////////////////////////
		#region INotifyPropertyChanged 

		public event PropertyChangedEventHandler PropertyChanged;

		public void ReportPropertyChanged(params string[] propertyNames)
		{
			if (PropertyChanged != null)
			{
				if (propertyNames == null)
				{
					throw new ArgumentNullException("propertyNames");
				}

				foreach (var propertyName in propertyNames)
				{
					PropertyChanged(this,
						new PropertyChangedEventArgs(propertyName));
				}
			}
		}

		protected void ReportAllPropertiesChanged()
		{
			if (PropertyChanged != null)
			{
				var propertyDescriptors = TypeDescriptor.GetProperties(this);
				foreach (PropertyDescriptor item in propertyDescriptors)
				{
					PropertyChanged(this,
											new PropertyChangedEventArgs(item.Name));
				}
			}
		}

		#endregion


		///////////////////////////////////////////////////////////////
		// Virtualize
		//////////////////////////////////////////////////////////////
		#region IVirtualizingAware Members

		public void RenderingStarted(FrameworkElement itemContainer)
		{
			// The first item stands for the whole group and must implement IVirtualizingAware.
			if (group.Items.Any())
				((IVirtualizingAware)group.Items[0]).RenderingStarted(itemContainer);
		}

		public void RenderingStopped(FrameworkElement itemContainer)
		{
			if (group.Items.Any())
				((IVirtualizingAware)group.Items[0]).RenderingStopped(itemContainer);
		}

		#endregion
	}
}
