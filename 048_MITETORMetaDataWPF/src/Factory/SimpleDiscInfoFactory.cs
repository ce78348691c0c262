/*
 * Produces SimpleDiscInfo objects, each a metadata dictionary plus one dictionary per track, from
 * two sources. From a DiscInfo, it walks the DiscInfo, AdvancedDiscInfo, TrackData and
 * AdvancedTrackData properties through the property mappers, then copies the unmapped entries
 * back, reversing what DiscInfoFactory builds. From the native disc and disc-list interfaces, it
 * converts each property set with the injected converter. Role values such as conductor, ensemble
 * type and performer instrument are added afterwards by FillSimpleDiscInfoWithAdvancedInfo, which
 * queries rolelists on the disc through RoleMap. The Genres and role-type lookup tables are shared
 * by writing the same dictionary to both mappers.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Reflection;
using MITETOR.MetaDataWPF.Attributes;
using MITETOR.MetaDataWPF.Data;
using MITETOR.MetaDataWPF.Interface;
using MITETOR.Utils.Client.Interface;
using MITETOR.Utils.Client.Extensions;
using MITETORMetaDataLib;

namespace MITETOR.MetaDataWPF.Factory
{
    /// <summary>
    /// Overview of the mapping that takes place: SimpleDiscInfo - Cd Info(text file)
    /// -[CreateDiscInfo]-> DiscInfo - CompleteDiscInfo(internal database)
    /// -[SimpleDiscInfoFactory]-> SimpleDiscInfo - Omi Info(tagger file).
    /// </summary>
    public class SimpleDiscInfoFactory : ISimpleDiscInfoFactory
    {
        /// <summary>
        /// Converts native string-to-variant dictionaries into C# dictionaries, and is also handed
        /// to each SimpleDiscInfo built from a DiscInfo.
        /// </summary>
        private INMCoFoundationConverter Converter { get; set; }
        
        private IDiscInfoPropertyMapper DiscInfoPropertyMapper { get; set; }

        private ITrackDataPropertyMapper TrackDataPropertyMapper { get; set; }

        /// <summary>
        /// Maps a metadata key to a role type for FillSimpleDiscInfoWithAdvancedInfo. It is public
        /// and settable, so a replacement map changes which keys that method looks up.
        /// </summary>
        public IDictionary<string, NOSMDRolelistType> RoleMap { get; set; }

        public SimpleDiscInfoFactory(INMCoFoundationConverter converter, IDiscInfoPropertyMapper discInfoPropertyMapper, ITrackDataPropertyMapper trackDataPropertyMapper)
        {
            Converter = converter;
            DiscInfoPropertyMapper = discInfoPropertyMapper;
            TrackDataPropertyMapper = trackDataPropertyMapper;

            // Built at construction so the role keys exist before any
            // FillSimpleDiscInfoWithAdvancedInfo call.
            RoleMap = CreateRoleMap();
        }

        private IDictionary<string, NOSMDRolelistType> CreateRoleMap()
        {
            var roleMap = new Dictionary<string, NOSMDRolelistType>();
            roleMap["MITETOR.MetaData.Conductor"] = NOSMDRolelistType.NOSMDRolelistType_Conductor;
            roleMap["MITETOR.MetaData.Composer"] = NOSMDRolelistType.NOSMDRolelistType_Composer;
            roleMap["MITETOR.MetaData.Ensemble"] = NOSMDRolelistType.NOSMDRolelistType_Ensemble;
            roleMap["MITETOR.MetaData.Performer"] = NOSMDRolelistType.NOSMDRolelistType_Performer;
            // Undefined works as a marker: FillSimpleDiscInfoWithAdvancedInfo sends these two keys
            // to SetEnsembleType and SetPerformerInstrument instead of querying a rolelist of that
            // type.
            roleMap["MITETOR.MetaData.EnsembleType"] = NOSMDRolelistType.NOSMDRolelistType_Undefined;
            roleMap["MITETOR.MetaData.PerformerInstrument"] = NOSMDRolelistType.NOSMDRolelistType_Undefined;
            return roleMap;
        }

        public IDictionary<string, string> Genres
        {
            get
            {
                return DiscInfoPropertyMapper.Genres;
            }
            set
            {
                // The chained assignment gives both mappers the same dictionary instance. The
                // getter reads only the disc mapper, so setting one mapper directly elsewhere can
                // make the two disagree.
                TrackDataPropertyMapper.Genres = DiscInfoPropertyMapper.Genres = value;
            }
        }

        public IDictionary<string, NOSMDRolelistType> RolelistTypeForInstruments
        {
            get
            {
                return DiscInfoPropertyMapper.RolelistTypeForInstruments;
            }
            set
            {
                // Shared in the same way as Genres: both mappers receive one dictionary, and the
                // getter reads the disc mapper.
                TrackDataPropertyMapper.RolelistTypeForInstruments = DiscInfoPropertyMapper.RolelistTypeForInstruments = value;
            }
        }

        public IDictionary<string, NOSMDRolelistType> RolelistTypeForEnsembleTypes
        {
            get
            {
                return DiscInfoPropertyMapper.RolelistTypeForEnsembleTypes;
            }
            set
            {
                TrackDataPropertyMapper.RolelistTypeForEnsembleTypes = DiscInfoPropertyMapper.RolelistTypeForEnsembleTypes = value;
            }
        }

        public SimpleDiscInfo CreateSimpleDiscInfo(DiscInfo discInfo)
        {
            var simpleDiscInfo = new SimpleDiscInfo
            {
                Converter = Converter
            };
            //dictionary updated with discinfo properties that have a valid key in the mapping
            foreach (var propertyInfo in typeof (DiscInfo).GetProperties())
            {
                // A null key means the property has no metadata key and is skipped. The value is
                // then read back through the mapper by key, not from propertyInfo.
                var key = DiscInfoPropertyMapper.MetaDataKeyForDiscInfoPropertyName(propertyInfo.Name);
                if (key != null)
                {
                    simpleDiscInfo.MetaData[key] = DiscInfoPropertyMapper.GetDiscInfoPropertyValueForMetaDataKey(discInfo, key);
                }
            }

            //dictionary updated with album infos that have a valid key in the mapping
            foreach (var propertyInfo in typeof(AdvancedDiscInfo).GetProperties())
            {
                // AdvancedDiscInfo property names are resolved with the same disc-level lookup, so
                // one mapper covers both types.
                var key = DiscInfoPropertyMapper.MetaDataKeyForDiscInfoPropertyName(propertyInfo.Name);
                if (key != null)
                {
                    simpleDiscInfo.MetaData[key] = DiscInfoPropertyMapper.GetAdvancedDiscInfoPropertyValueForMetaDataKey(discInfo.AdvancedDiscInfo, key);
                }
            }

            //these are the discInfo right in the SimpleDiscInfo that that do not have a mapped property
            foreach (var entry in discInfo.UnmappedProperties)
            {
                // Written last, so an unmapped entry overwrites a mapped value that has the same
                // key.
                simpleDiscInfo.MetaData[entry.Key] = entry.Value;
            }

            //mapping from a list of atttributes in the SimpleDiscInfo to DiscInfo TrackDatas
            foreach (var track in discInfo.Tracks)
            {
                // Each track gets a new dictionary, filled in the same three passes as the disc
                // and appended in the order of discInfo.Tracks.
                var dictionary = new Dictionary<string, object>();
                
                //TrackData
                foreach (var propertyInfo in typeof(TrackData).GetProperties())
                {
                    var key = TrackDataPropertyMapper.MetaDataKeyForTrackDataPropertyName(propertyInfo.Name);
                    if (key != null)
                    {
                        dictionary[key] = TrackDataPropertyMapper.GetTrackDataPropertyValueForMetaDataKey(track, key);
                    }
                }

                //AdvancedTrackData
                foreach (var propertyInfo in typeof (AdvancedTrackData).GetProperties())
                {
                    var key = TrackDataPropertyMapper.MetaDataKeyForTrackDataPropertyName(propertyInfo.Name);
                    if (key != null)
                    {
                        dictionary[key] = TrackDataPropertyMapper.GetAdvancedTrackDataPropertyValueForMetaDataKey(track.AdvancedTrackData, key);
                    }
                }

                // As at disc level, unmapped track entries win when keys clash.
                foreach (var entry in track.UnmappedProperties)
                {
                    dictionary[entry.Key] = entry.Value;
                }

                simpleDiscInfo.Tracks.Add(dictionary);
            }

            return simpleDiscInfo;
        }

        public SimpleDiscInfo CreateSimpleDiscInfo(INOSMDDiscInfo disc)
        {
            var simpleDiscInfo = new SimpleDiscInfo();
            // Disc properties come straight from the native disc and are converted as a whole,
            // with no property mapper involved.
            var dictionary = disc.GetDiscProperties();
            simpleDiscInfo.MetaData = Converter.StringVariantDictionaryToCSDictionary(dictionary);
            simpleDiscInfo.Tracks = new List<IDictionary<string, object>>();

            // Track indexes run from 0 to GetTrackCount() - 1, so a count of 0 leaves Tracks
            // empty. The count is read again on every pass.
            for (uint trackIndex = 0; trackIndex < disc.GetTrackCount(); trackIndex++)
            {
                var trackDict = disc.GetTrackProperties(trackIndex);
                var trackDictCs = Converter.StringVariantDictionaryToCSDictionary(trackDict);
                simpleDiscInfo.Tracks.Add(trackDictCs);
            }
            
            return simpleDiscInfo;
        }

        public IList<SimpleDiscInfo> CreateSimpleDiscInfoList(INOSMDDiscList discList)
        {
            var simpleDiscInfoList = new List<SimpleDiscInfo>();
            // Produces one SimpleDiscInfo per disc, in index order. Role-based values are not
            // added here and need a separate FillSimpleDiscInfoWithAdvancedInfo call per disc.
            for (uint discIndex = 0; discIndex < discList.GetDiscCount(); discIndex++)
            {
                var disc = discList.GetDisc(discIndex);
                SimpleDiscInfo simpleDiscInfo = CreateSimpleDiscInfo(disc);
                simpleDiscInfoList.Add(simpleDiscInfo);
            }
            return simpleDiscInfoList;
        }

        /// <summary>
        /// Fills the simple disc info with the advanced info such as EnsembleType and Performer Instrument.
        /// </summary>
        /// <param name="simpleDiscInfo">The simple disc info.</param>
        /// <param name="disc">The disc.</param>
        public void FillSimpleDiscInfoWithAdvancedInfo(SimpleDiscInfo simpleDiscInfo, INOSMDDiscInfo disc, INOSMDRolelistFactory rolelistFactory)
        {
            // Any exception ends the whole pass silently. Values already written to MetaData stay,
            // the remaining keys are skipped, and the caller gets no signal.
            try
            {
                //as I know of no way to query the number of roles on a disc before retrieving them all, this needs to add all of many possible roles for a tagger session    
                foreach (var key in RoleMap.Keys)
                {
                    // Only the two special keys branch off; any other Undefined entry falls
                    // through and is queried as an ordinary rolelist of type Undefined.
                    if (RoleMap[key] == NOSMDRolelistType.NOSMDRolelistType_Undefined)
                    {
                        if (key == "MITETOR.MetaData.EnsembleType")
                        {
                            SetEnsembleType(simpleDiscInfo, disc, rolelistFactory);
                            continue;
                        }
                        else if (key == "MITETOR.MetaData.PerformerInstrument")
                        {
                            SetPerformerInstrument(simpleDiscInfo, disc, rolelistFactory);
                            continue;
                        }
                    }
                    var rolelist = rolelistFactory.CreateRolelist(disc, RoleMap[key]);
                    // The ElementCount check guards get_ElementAt(0). Only the first role's Name
                    // is stored, so with two conductors on a disc the first one returned wins, and
                    // a key with no role leaves MetaData unchanged.
                    if (rolelist != null && rolelist.ElementCount != 0) 
                    {   
                        var role = rolelist.get_ElementAt(0);
                        if (role != null)
                        {
                            simpleDiscInfo.MetaData[key] = role.Name;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void SetPerformerInstrument(SimpleDiscInfo simpleDiscInfo, INOSMDDiscInfo disc, INOSMDRolelistFactory rolelistFactory)
        {
            INOSMDRolelistArray rolelistCategories = null;
            rolelistFactory.GetRolelistCategories(out rolelistCategories, true);
            // With no categories there is nothing to scan, and PerformerInstrument and
            // PerformerInstrumentType stay unset.
            if (rolelistCategories == null)
            {
                return;
            }
            for (var categoryIndex = 0 ; categoryIndex < rolelistCategories.ElementCount; categoryIndex++)
            {
                var rolelistCategory = rolelistCategories.get_ElementAt(categoryIndex);
                // Categories are tried in order and the first with a matching subcategory wins. If
                // category A has no role on the disc and category B does, PerformerInstrument gets
                // B's subcategory name and PerformerInstrumentType gets B's name.
                bool found = SetPerformerSubInstrument(rolelistCategory, simpleDiscInfo, disc, rolelistFactory);
                if (found)
                {
                    simpleDiscInfo.MetaData["MITETOR.MetaData.PerformerInstrumentType"] = rolelistCategory.Name;
                    break;
                }
            }
        }

        /// <summary>
        /// Returns true only after writing PerformerInstrument. It returns false when the
        /// subcategory array is null or no subcategory has a role on the disc, and MetaData is then
        /// left untouched.
        /// </summary>
        private bool SetPerformerSubInstrument(INOSMDRolelist instrumentType, SimpleDiscInfo simpleDiscInfo, INOSMDDiscInfo disc, INOSMDRolelistFactory rolelistFactory)
        {
            INOSMDRolelistArray rolelistSubcategories = null;
            rolelistFactory.GetRolelistSubCategories(instrumentType.Category, out rolelistSubcategories);
            //GetNrSubCategories()/GetRolelistSubCategories() should return performers on a disc,
            //but it does not return anything so I need to iterate over ALL of the potential performers.
            if (rolelistSubcategories == null)
            {
                return false;
            }
            for (var subcategoryIndex = 0; subcategoryIndex < rolelistSubcategories.ElementCount; subcategoryIndex++)
            {
                var rolelistSubcategory = rolelistSubcategories.get_ElementAt(subcategoryIndex);
                // Each subcategory's Category value is used as the role type when asking for this
                // disc's rolelist.
                var rolelist = rolelistFactory.CreateRolelist(disc, rolelistSubcategory.Category);
                if (rolelist != null && rolelist.ElementCount != 0)
                {
                    var role = rolelist.get_ElementAt(0);
                    if (role != null)
                    {
                        // Only the instrument of the first matching subcategory is recorded.
                        simpleDiscInfo.MetaData["MITETOR.MetaData.PerformerInstrument"] = rolelistSubcategory.Name;
                        return true;
                    }
                }
            }
            return false;
        }

        private void SetEnsembleType(SimpleDiscInfo simpleDiscInfo, INOSMDDiscInfo disc, INOSMDRolelistFactory rolelistFactory)
        {
            INOSMDRolelistArray rolelistSubCategories = null;
            // Searches the ensemble subcategories and stores the name of the first one with a role
            // on the disc. If nothing matches, EnsembleType is left unset.
            rolelistFactory.GetRolelistSubCategories(NOSMDRolelistType.NOSMDRolelistType_Ensemble, out rolelistSubCategories);
            if (rolelistSubCategories == null)
            {
                return;
            }
            // Subcategories are scanned in array order, so when the disc has roles in several
            // ensemble subcategories only the earliest one's name is kept.
            for (var subcategoryIndex = 0; subcategoryIndex < rolelistSubCategories.ElementCount; subcategoryIndex++)
            {
                var rolelistSubCategory = rolelistSubCategories.get_ElementAt(subcategoryIndex);
                var rolelist = rolelistFactory.CreateRolelist(disc, rolelistSubCategory.Category);
                if (rolelist != null && rolelist.ElementCount != 0)
                {
                    var role = rolelist.get_ElementAt(0);
                    if (role != null)
                    {
                        simpleDiscInfo.MetaData["MITETOR.MetaData.EnsembleType"] = rolelistSubCategory.Name;
                        break;
                    }
                }
            }
        }
    }
}
