/*
 * Exposes a WPF dialog for editing CD metadata to COM callers, linking an external controller to a
 * director that draws the view. Init runs on the main thread and stores the caller's disc info and
 * controller. It builds a simplified copy with genres and advanced info, then fills the instrument
 * and ensemble lookup tables from the controller's rolelist factory on the construction thread.
 * DoShowDialog passes those tables to the director, whose accept and cancel events tell the
 * controller on the construction thread and then close the director on the main thread. Accept
 * also writes role entries back through the rolelist factory first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NMCoFoundationLib;
using MITETOR.MetaDataWPF.Data;
using MITETOR.MetaDataWPF.Interface;
using MITETOR.MetaDataWPF.Interop.Interface;
using MITETOR.Utils.Client.Abstract;
using MITETOR.Utils.Client.Interface;
using MITETOR.Utils.Client.Tools;
using MITETORMetaDataLib;
using System.Linq;

namespace MITETOR.MetaDataWPF.Interop
{
    //This is the view that implements the COM interop for the Edit CD Metadata View
    [Guid("3001E7F2-3481-4901-8C5F-A6DF53A267BB")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class EditCdMetaDataView : BaseWPFDialog<IEditMetaDataDirector>, INOSMDEditCdMetaDataView
    {
        #region Properties
        /// <summary>
        /// Genre map converted from the COM enumerator; it stays empty until Init replaces it.
        /// </summary>
        private IDictionary<string, string> Genres { get; set; }
        /// <summary>
        /// Ensemble type names, in the order the rolelist factory returned them.
        /// </summary>
        private IList<string> EnsembleTypes { get; set; }
        /// <summary>
        /// Maps each instrument category name to the names of its sub-categories.
        /// </summary>
        private IDictionary<string, IList<string>> Instruments { get; set; }
        /// <summary>
        /// Reverse lookup from an instrument name to its rolelist category, used by
        /// ResolveTypeForPropery; a repeated name keeps the category seen last.
        /// </summary>
        private IDictionary<string, NOSMDRolelistType> RolelistTypeForInstruments { get; set; }
        /// <summary>
        /// Reverse lookup from an ensemble type name to its rolelist category;
        /// ResolveTypeForPropery checks it before the instrument table.
        /// </summary>
        private IDictionary<string, NOSMDRolelistType> RolelistTypeForEnsembleTypes { get; set; }
        /// <summary>
        /// The caller's COM disc info from Init; rolelists are created and updated against this
        /// object, not the simplified copy.
        /// </summary>
        private INOSMDDiscInfo OriginalDiscInfo { get; set; }
        /// <summary>
        /// Simplified copy of the disc info that the director shows and edits.
        /// </summary>
        private SimpleDiscInfo InitialDiscInfo { get; set; }
        private INMCoFoundationConverter Converter { get; set; }
        private ISimpleDiscInfoFactory SimpleDiscInfoFactory { get; set; }
        /// <summary>
        /// Null until Init runs; while it is null, both button handlers do nothing.
        /// </summary>
        private INOSMDEditCdMetaDataController ExternalController { get; set; }

        #endregion
        #region Constructor

        /// <summary>
        /// Hooks the director's accept, cancel and close callbacks, then starts every lookup
        /// collection empty so the view can be composed even when the controller's factory returns
        /// no data.
        /// </summary>
        public EditCdMetaDataView(IEditMetaDataDirector director, ISimpleDiscInfoFactory simpleDiscInfoFactory, INMCoFoundationConverter converter)
            : base(director)
        {
            Director.AcceptButtonPressed += () => FireAcceptButtonPressed();
            Director.CancelButtonPressed += () => FireCancelButtonPressed();
            // Plain assignment, so it replaces any close callback already set on this director.
            Director.ViewDidClose = () => Cleanup();

            SimpleDiscInfoFactory = simpleDiscInfoFactory;
            Converter = converter;

            Genres = new Dictionary<string, string>();
            EnsembleTypes = new List<string>();
            Instruments = new Dictionary<string, IList<string>>();
            
            RolelistTypeForInstruments = new Dictionary<string, NOSMDRolelistType>();
            RolelistTypeForEnsembleTypes = new Dictionary<string, NOSMDRolelistType>();
        }
        #endregion
        #region Protected Functions
        //BaseWPFDialog abstract function
        protected override void DoShowDialog(bool isModal)
        {
            // A null Director means this instance can no longer be shown.
            if(Director == null)
            {
                throw new InvalidOperationException("Once the view has been closed it can't be shown again. Create a new instance of EditCdMetaDataView");
            }

            // Composes on the main thread and always passes true as the first argument, whatever
            // isModal is.
            PerformInMainThread(() => Director.ComposeView(true, Owner, InitialDiscInfo, Genres, RolelistTypeForEnsembleTypes, RolelistTypeForInstruments, EnsembleTypes, Instruments));
        }
        #endregion
        /// <summary>
        /// Call Init before showing; otherwise InitialDiscInfo is null and the button handlers
        /// ignore presses because ExternalController is unset.
        /// </summary>
        public void Init(INOSMDDiscInfo pCurrent, INOSMDEditCdMetaDataController pController, INMCFStringStringDictionaryEnumerator pGenres, bool advancedButtonEnabled)
        {
            PerformInMainThread(() =>
                                    {
                                        OriginalDiscInfo = pCurrent;
                                        ExternalController = pController;
                                        InitialDiscInfo = SimpleDiscInfoFactory.CreateSimpleDiscInfo(pCurrent);
                                        Genres = Converter.StringStringDictionaryEnumeratorToCSDictionary(pGenres);
                                        // ExternalController must already be assigned above,
                                        // because its rolelist factory supplies the advanced info
                                        // added to the copy.
                                        SimpleDiscInfoFactory.FillSimpleDiscInfoWithAdvancedInfo(InitialDiscInfo, pCurrent, ExternalController.GetRolelistFactory());
                                        // Nested inside the main-thread action, so the lookup
                                        // tables are filled only after the controller and disc
                                        // info fields are set.
                                        PerformInConstructionThread(() =>
                                        {
                                            FillInstrumentLists();
                                            FillEnsembleTypesList();
                                        });
                                    });
        }

        /// <summary>
        /// Returns the disc info from the initial pass down or the updated version
        /// if this dialog has been visible.
        /// </summary>
        /// <returns></returns>
        public INOSMDDiscInfo GetDiscInfo()
        {
            // Returns early without dispatching to the main thread once the director is gone.
            if(Director == null)
            {
                return null;
            }

            // Stays null if the director is cleared before the dispatched action runs.
            INOSMDDiscInfo discInfo = null;
            PerformInMainThread(() =>
                                    {
                                        // Director is checked again under the lock, because it may
                                        // have been cleared between the outer check and this
                                        // action running.
                                        lock (objDirectorLock)
                                        {
                                            if (Director != null)
                                            {
                                                discInfo = Director.GetDiscInfo();
                                            }
                                        }
                                    });
            return discInfo;
        }

        /// <summary>
        /// Does nothing for this view.
        /// </summary>
        public void SetAlbumFocus(string key)
        {
            //not implmented for this view
        }

        /// <summary>
        /// Does nothing for this view.
        /// </summary>
        public void SetTrackFocus(string key, uint index)
        {
            //not implemented for this view
        }


        #region Private Functions

        /// <summary>
        /// Some cleanup when the director calls back to say it no
        /// longer exists
        /// </summary>
        private void Cleanup()
        {
            Director.AcceptButtonPressed -= () => FireAcceptButtonPressed();
            Director.CancelButtonPressed -= () => FireCancelButtonPressed();
        }

        /// <summary>
        /// Does nothing if Init was never called. Otherwise the controller's submit call runs first
        /// on the construction thread, and only after it returns do roles get written and the view
        /// close.
        /// </summary>
        private void FireAcceptButtonPressed()
        {
            if (ExternalController != null)
            {
                PerformInConstructionThread(() =>
                                                {
                                                    try
                                                    {
                                                        ExternalController.SubmitButtonPressed(this);
                                                        //do the rest on the main thread
                                                        PerformInMainThread(() =>
                                                                                {
                                                                                    // Runs before CloseView because UpdateRoles reads
                                                                                    // the edited disc info from the Director.
                                                                                    UpdateRoles();
                                                                                    lock (objDirectorLock)
                                                                                    {
                                                                                        if (Director != null)
                                                                                        {
                                                                                            Director.CloseView();
                                                                                        }
                                                                                    }
                                                                                });
                                                    }
                                                    catch (Exception)
                                                    {
                                                        //if an exception occurs the dialog will not close
                                                        //but continue on as though the OK button had not been pressed
                                                    }
                                                }, false);
            }
        }

        /// <summary>
        /// Unlike accept, cancel writes no roles and always moves on to closing after the
        /// controller call.
        /// </summary>
        private void FireCancelButtonPressed()
        {
            if (ExternalController != null)
            {
                PerformInConstructionThread(() =>
                                                {
                                                    ExternalController.CancelButtonPressed(this);

                                                    //do this on the main thread show we guarantee the external 
                                                    //controller is finished before closing the director
                                                    PerformInMainThread(() =>
                                                                            {
                                                                                lock (objDirectorLock)
                                                                                {
                                                                                    if (Director != null)
                                                                                    {
                                                                                        Director.CloseView();
                                                                                    }
                                                                                }
                                                                            });
                                                }, false);
            }

        }

        //Update the roles based on the types
        private void UpdateRoles()
        {
            //Write out the roles to the database
            bool shouldSubmitToGN = Director.ShouldSubmitToGraceNote;
            // The edited data and role map are read here on the main thread, and only the rolelist
            // writes run on the construction thread.
            SimpleDiscInfo discInfo = Director.GetDiscInfo() as SimpleDiscInfo;
            // Each entry maps a metadata key to the rolelist type to write; NONE means the type is
            // chosen from the value itself.
            IDictionary<string, NOSMDRolelistType> rolemap = SimpleDiscInfoFactory.RoleMap;
            PerformInConstructionThread(() =>
            {
                foreach (var pair in rolemap)
                {
                    var type = pair.Value;
                    var key = pair.Key;
                    var value = discInfo.MetaData[key] as string;
                    // For example, if the value under a NONE key is an instrument name listed in
                    // RolelistTypeForInstruments, that instrument's category is used. An unknown
                    // name stays NONE.
                    if (type == NOSMDRolelistType.NOSMD_ROLELIST_TYPE_NONE)
                    {
                        type = ResolveTypeForPropery(value);
                    }
                    // The type's string form is stored as the role ID next to the name.
                    string typeString = Convert.ToString(type);
                    // A new rolelist is created for each map entry against the caller's original
                    // disc info; a null result skips that entry.
                    INOSMDRolelist rolelist = ExternalController.GetRolelistFactory().CreateRolelist(OriginalDiscInfo, type);
                    if (rolelist != null)
                    {
                        // Only element 0 is set, so each rolelist carries a single role named
                        // after the metadata value.
                        rolelist.set_ElementAt(0, new Role() { Name = value, ID = typeString });
                        // An ExternalException from one update is ignored so the remaining entries
                        // are still written.
                        try
                        {
                            ExternalController.GetRolelistFactory().UpdateRolelist(OriginalDiscInfo, rolelist, false);
                        }
                        catch (ExternalException)
                        {
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Ensemble types win over instruments when a name appears in both tables; a null value or
        /// unknown name gives NONE.
        /// </summary>
        private NOSMDRolelistType ResolveTypeForPropery(string value)
        {
            if (value != null)
            {
                if (RolelistTypeForEnsembleTypes.ContainsKey(value))
                {
                    return RolelistTypeForEnsembleTypes[value];
                }
                else if (RolelistTypeForInstruments.ContainsKey(value))
                {
                    return RolelistTypeForInstruments[value];
                }
            }
            return NOSMDRolelistType.NOSMD_ROLELIST_TYPE_NONE;
        }

        /// <summary>
        /// Reads the sub-categories of the individual-or-ensemble type. A null array leaves the
        /// list and table empty; a repeated name is added to the list twice, but the table keeps
        /// the last category.
        /// </summary>
        private void FillEnsembleTypesList()
        {
            INOSMDRolelistArray categoryList = null;
            ExternalController.GetRolelistFactory().GetRolelistSubCategories(NOSMDRolelistType.NOSMD_ROLELIST_TYPE_USER_INDIVIDUAL_OR_ENSEMBLE_TYPE, out categoryList);
            if (categoryList == null) { return; }
            for (int i = 0; i < categoryList.ElementCount; i++)
			{
                // Each element is cast to a rolelist so its Name and Category can be read.
                INOSMDRolelist role = categoryList.get_ElementAt(i) as INOSMDRolelist;
                EnsembleTypes.Add(role.Name);
                RolelistTypeForEnsembleTypes[role.Name] = role.Category;
			}

        }

        //Fill the dictionaries with all the known
        //rolelist info from GracenOTE
        private void FillInstrumentLists()
        {
            // Reads the top-level rolelist categories, passing true to the factory.
            INOSMDRolelistArray categoryList = null;
            ExternalController.GetRolelistFactory().GetRolelistCategories(out categoryList, true);
            if (categoryList == null) { return; }

            for (int i = 0; i < categoryList.ElementCount; i ++ )
            {
                INOSMDRolelist listRole = categoryList.get_ElementAt(i) as INOSMDRolelist;
                // Each category gets a fresh list before it is filled, so a repeated category name
                // drops the sub-categories collected earlier.
                Instruments[listRole.Name] = new List<string>();
                FillInstrumentListForInstrumentType(listRole);
            }
        }

        /// <summary>
        /// Requires Instruments to already hold a list under instrumentType.Name;
        /// FillInstrumentLists creates it just before calling.
        /// </summary>
        private void FillInstrumentListForInstrumentType(INOSMDRolelist instrumentType)
        {
            INOSMDRolelistArray instrumentList = null;
            // Sub-categories are looked up by the parent's category value, but stored under the
            // parent's name.
            ExternalController.GetRolelistFactory().GetRolelistSubCategories(instrumentType.Category, out instrumentList);
            if (instrumentList == null) { return; }

            for (int i = 0; i < instrumentList.ElementCount; i++)
            {
                INOSMDRolelist role = instrumentList.get_ElementAt(i) as INOSMDRolelist;
                Instruments[instrumentType.Name].Add(role.Name);
                RolelistTypeForInstruments[role.Name] = role.Category;
            }
        }
        #endregion
    }
}
