/*
 * View model for the faces of one person. It keeps a face list that feeds the confirmed and
 * suggested counts, which can leave out offline files, and it looks up the key face's path.
 * Renaming is gated by an edit flag: StartEditPersonName sets the flag, and the next non-blank,
 * different name given to PersonName is accepted once, remembered for SetOldName and announced
 * through the static PersonChanged event. The commands hand confirmation and removal to
 * FacesBrowsingViewModel.
 */
using System;
using System.Collections.Generic;
using EvdaZa;
using Elnolin.Plugins.FaceRecognition.Helpers;
using Elnolin.Sdk;
using Elnolin.Sdk.Helper;
using System.Linq;
using Ellemex.Framework.MediaLibrary;
using Elnolin.Plugins.FaceRecognition.Resources;
using System.ComponentModel;
using System.Windows.Input;
using System.Globalization;

namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
	/// <summary>
	/// Refers to a face list of one person (in the db)
	/// </summary>
	public class FacesPersonViewModel : INotifyPropertyChanged
	{
		/// <summary>
		/// Name held before the last accepted rename; SetOldName puts it back.
		/// </summary>
		private string oldPersonName;
		/// <summary>
		/// Set when editing starts and cleared only when a rename is accepted, so it stays pending
		/// after IsEditingPersonName goes back to false.
		/// </summary>
		private bool isPersonNameEdited;
		private string personName;
		private bool isEditingPersonName;
		/// <summary>
		/// No two faces share a FaceKey when they come through AddFace, but AddFaces appends
		/// without this check.
		/// </summary>
		private List<FaceItemViewModel> faceList = new List<FaceItemViewModel>();
		/// <summary>
		/// The export is looked up at construction; its value is created on first use by
		/// RemovePersonFromGroupCommand.
		/// </summary>
		private readonly Lazy<FacesBrowsingViewModel> lazyFacesBrowsingViewModel = CompositionHelper.Default.Container.GetExport<FacesBrowsingViewModel>();

		public FacesPersonViewModel()
		{
		}

		public long PersonKey { get; set; }

		public FacePersonGroupingKind PersonKind
		{
			get
			{
				// A whitespace-only name counts as named, because only null or empty is tested.
				if (!string.IsNullOrEmpty(PersonName))
				{
					return FacePersonGroupingKind.NamedPerson;
				}

				return FacePersonGroupingKind.UnnamedPerson;
			}
		}

		public string PersonName
		{
			get
			{
				return personName;
			}
			set
			{
				// The first name assigned while no edit is pending is stored silently, with no
				// event.
				if (!isPersonNameEdited && personName == null)
				{
					personName = value;
					return;
				}

				// Outside an edit, or for a blank or unchanged value, the assignment is ignored.
				// For example, setting "" keeps the current name.
				if (!string.IsNullOrWhiteSpace(value) && personName != value &&
					isPersonNameEdited)
				{
					// Clearing the flag first means a handler that sets PersonName again is
					// ignored, and only one rename is accepted per edit.
					isPersonNameEdited = false;

					oldPersonName = personName;
					personName = value;

					// Handlers already see the new name here; OldPersonName carries the previous
					// one.
					OnPersonChanged(new PersonActionEventArgs(PersonAction.Rename) { Person = this, OldPersonName = oldPersonName });

					ReportPropertyChanged("DisplayPersonName");
				}
			}
		}

		public string DisplayPersonName
		{
			get
			{
				if (PersonKind == FacePersonGroupingKind.UnnamedPerson)
				{
					return Elnolin.Sdk.Resources.Strings.IDS_UNNAMED;
				}

				return PersonName;
			}
			set
			{
				// Keeps the placeholder text shown for an unnamed person from being written back
				// as a real name.
				if (PersonKind == FacePersonGroupingKind.UnnamedPerson && value == Elnolin.Sdk.Resources.Strings.IDS_UNNAMED)
				{
					return;
				}

				PersonName = value;
			}
		}

		public string SuggestedFacesInfo
		{
			get
			{
				if (PersonKind == FacePersonGroupingKind.UnnamedPerson)
				{
					return string.Format(CultureInfo.CurrentCulture, "{0} ?", Strings.IDS_PLUGIN_FACES_SIMILAR_UNNAMED_PERSON);
				}
				else
				{
					return string.Format(CultureInfo.CurrentCulture, "{0} {1} ?", Strings.IDS_PLUGIN_FACES_ALSOSUGGESTED, PersonName);
				}
			}
		}

		/// <summary>
		/// Bypasses the setter rules and raises no PersonChanged event. If no rename was accepted,
		/// this sets the name to null and the person becomes unnamed.
		/// </summary>
		public void SetOldName()
		{
			personName = oldPersonName;
			ReportPropertyChanged("PersonName", "DisplayPersonName");
		}

		/// <summary>
		/// Sets the name directly, with no edit flag check and no rename event.
		/// </summary>
		public void SetPersonName(string newPersonName)
		{
			personName = newPersonName;
			ReportPropertyChanged("PersonName", "DisplayPersonName");
		}

		public bool IsEditingPersonName
		{
			get
			{
				return isEditingPersonName;
			}
			set
			{
				if (value != isEditingPersonName)
				{
					isEditingPersonName = value;

					// Only entering edit mode sets the pending flag; this setter raises no
					// notification, which StartEditPersonName does.
					if (value)
					{
						isPersonNameEdited = value;
					}
				}
			}
		}

		public bool HideOfflineFiles { get; set; }

		/// <summary>
		/// Count of suggested faces of this person.
		/// </summary>
		public int SuggestedFaceCount
		{
			get
			{
				// Example: three suggested faces with one offline count 3, or 2 when
				// HideOfflineFiles is set. AllFaceCount ignores this filter.
				var faces = from item in faceList
							where item.IsSuggested && (!HideOfflineFiles || !item.IsFileOffline)
							select item;
				return faces.Count();
			}
		}

		/// <summary>
		///  Count of confirmed faces of this person.
		/// </summary>
		public int ConfirmedFaceCount
		{
			get
			{
				var faces = from item in faceList
							where item.IsConfirmed && (!HideOfflineFiles || !item.IsFileOffline)
							select item;
				return faces.Count();
			}
		}

		/// <summary>
		/// Count of faces (of all kind) of this person.
		/// </summary>
		public int AllFaceCount
		{
			get
			{
				return faceList.Count;
			}
		}

		public string PersonConfirmedFaceInfo
		{
			get
			{
				return string.Format(CultureInfo.CurrentCulture, "{0}: {1}", Strings.IDS_PLUGIN_FACES_CONFIRMED, ConfirmedFaceCount);
			}
		}

		public string PersonUnconfirmedFaceInfo
		{
			get
			{
				return string.Format(CultureInfo.CurrentCulture, "{0}: {1}", Strings.IDS_PLUGIN_FACES_SUGGESTED, SuggestedFaceCount);
			}
		}

		public bool IsFilterPerson { get; set; }

		public long PersonKeyFaceKey { get; set; }

		public string PersonKeyFacePath
		{
			get
			{
				// The first face whose FaceKey matches wins; with no match the result is an empty
				// string.
				var item = faceList.Where(i => i.FaceKey == PersonKeyFaceKey).FirstOrDefault();
				return item != null ? item.FacePath : string.Empty;
			}
		}

		public void AddFaces(IEnumerable<FaceItemViewModel> faces)
		{
			if (faces == null)
			{
				return;
			}

			faceList.AddRange(faces);
		}

		/// <summary>
		/// Replaces any face with the same FaceKey. The new face goes to the end, and no change is
		/// reported.
		/// </summary>
		public void AddFace(FaceItemViewModel face)
		{
			RemoveFace(face);

			faceList.Add(face);
		}

		public void RemoveFace(FaceItemViewModel face)
		{
			var item = faceList.Where(i => i.FaceKey == face.FaceKey).ToList().FirstOrDefault();
			if (item != null)
			{
				faceList.Remove(item);
			}
		}

		/// <summary>
		/// Only a face already present is replaced. It moves to the end of the list and the count
		/// texts are refreshed.
		/// </summary>
		public void UpdateFace(FaceItemViewModel face)
		{
			var item = faceList.Where(i => i.FaceKey == face.FaceKey).ToList().FirstOrDefault();
			if (item != null)
			{
				faceList.Remove(item);
				faceList.Add(face);

				ReportFaceChanged();
			}
		}

		public void ClearFace()
		{
			faceList.Clear();
		}

		/// <summary>
		/// Check if the person has the given face key.
		/// </summary>
		/// <param name="faceKey"></param>
		/// <returns></returns>
		public bool ContainsFace(long faceKey)
		{
			// Keys of zero or below never match.
			if (faceKey <= 0 || faceList == null || !faceList.Any())
			{
				return false;
			}

			return faceList.Any(item => item.FaceKey == faceKey);
		}

		/// <summary>
		/// AddFace, RemoveFace and ClearFace do not call this; callers must refresh the counts
		/// themselves.
		/// </summary>
		public void ReportFaceChanged()
		{
			ReportPropertyChanged("PersonConfirmedFaceInfo");
			ReportPropertyChanged("PersonUnconfirmedFaceInfo");
		}

		public void StartEditPersonName()
		{
			IsEditingPersonName = true;
			ReportPropertyChanged("IsEditingPersonName");
		}

		/// <summary>
		/// Named persons are compared by PersonKey, unnamed ones by their key face. This is an
		/// overload, not an override of object.Equals.
		/// </summary>
		public bool Equals(FacesPersonViewModel other)
		{
			if (other == null)
			{
				return false;
			}

			if (PersonKind != other.PersonKind)
			{
				return false;
			}

			if (PersonKind == FacePersonGroupingKind.NamedPerson)
			{
				return PersonKey == other.PersonKey;
			}

			return PersonKeyFaceKey == other.PersonKeyFaceKey;
		}

		public override string ToString()
		{
			return PersonName;
		}

		#region INotifyPropertyChanged Members

		//
		// Summary:
		//     Occurs when a property value changes.
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// A null array throws only when a handler is attached.
		/// </summary>
		protected void ReportPropertyChanged(params string[] propertyNames)
		{
			if (PropertyChanged != null)
			{
				if (propertyNames == null)
				{
					throw new ArgumentNullException("propertyNames");
				}

				foreach (var propertyName in propertyNames)
				{
					PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
				}
			}
		}

		protected void ReportAllPropertiesChanged()
		{
			if (!object.ReferenceEquals(null, PropertyChanged))
			{
				var propertyDescriptors = TypeDescriptor.GetProperties(this);
				foreach (PropertyDescriptor item in propertyDescriptors)
				{
					PropertyChanged(this, new PropertyChangedEventArgs(item.Name));
				}
			}
		}

		#endregion

		#region PersonEventChanged
		/// <summary>
		/// Static, so it is shared by every instance; the sender identifies the renamed person.
		/// </summary>
		public static event EventHandler<PersonActionEventArgs> PersonChanged;

		private void OnPersonChanged(PersonActionEventArgs e)
		{
			EventHandler<PersonActionEventArgs> handler = PersonChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		#endregion

		#region BrowseCommand

		public ICommand ConfirmAllFaceCommand
		{
			get
			{
				GenericCommand cmd = new GenericCommand();
				// The query is deferred, so it reads faceList and HideOfflineFiles when the
				// command runs. A new command is built on each get.
				cmd.ExecuteCallback = (object e) =>
				{
					var suggestedFaces = from item in faceList
										 where item.FaceKind == FaceState.FaceState_UnConfirmed && (!HideOfflineFiles || !item.IsFileOffline)
										 select item;
					if (suggestedFaces == null || suggestedFaces.Count() == 0)
					{
						return;
					}

					var browseVM = CompositionHelper.Default.Container.GetExportedValue<FacesBrowsingViewModel>();
					if (browseVM != null)
					{
						// Only faces in FaceState_UnConfirmed are passed, together with this
						// person's key.
						browseVM.ConfirmFaces(suggestedFaces, PersonKey);
					}
				};
				return cmd;
			}
		}

		#endregion
		public ICommand RemovePersonFromGroupCommand
		{
			get
			{
				GenericCommand cmd = new GenericCommand();
				cmd.CanExecuteCallback = (object e) =>
				{
					// Enabled only for a PersonKey of zero or above.
					return (PersonKey >= 0);
				};
				cmd.ExecuteCallback = (object e) =>
				{
					lazyFacesBrowsingViewModel.Value.RemovePersonFromCurrentGroup(PersonKey);
				};
				return cmd;
			}
		}
	}

	/// <summary>
	/// Describes an action the user has carried out on a FacePerson instance. 
	/// </summary>
	public class PersonActionEventArgs : EventArgs
	{
		public PersonActionEventArgs(PersonAction action)
		{
			this.Action = action;
		}

		/// <summary>
		/// The PersonViewModel instance the event occured.
		/// </summary>
		public FacesPersonViewModel Person { get; set; }

		/// <summary>
		/// Describes the action that occured.
		/// </summary>
		public PersonAction Action { get; set; }

		/// <summary>
		/// Old name of the given person.
		/// Only valid for editing an action
		/// </summary>
		public string OldPersonName { get; set; }
	}
}
