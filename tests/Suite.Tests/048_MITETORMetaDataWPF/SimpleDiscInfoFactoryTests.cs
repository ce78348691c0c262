/*
 * Feeds SimpleDiscInfoFactory a stub role-list lookup and checks which category names it copies
 * into a SimpleDiscInfo's MetaData. The stub's top-level categories give Strings, whose
 * sub-category Violin holds a performer. The Ensemble sub-categories give Orchestra, which holds
 * one too. The keys filled show that the factory walks from category to sub-category to the role
 * list it creates for that type.
 */
extern alias P048;
using System.Collections.Generic;
using MITETORMetaDataLib;
using P048::MITETOR.MetaDataWPF.Data;
using P048::MITETOR.MetaDataWPF.Factory;
using Xunit;

namespace Suite.Tests.P048
{
    public class SimpleDiscInfoFactoryTests
    {
        /// <summary>
        /// These category values are made by casting ints, so the stub can match on them.
        /// </summary>
        const NOSMDRolelistType Strings = (NOSMDRolelistType)100, Violin = (NOSMDRolelistType)101, Orchestra = (NOSMDRolelistType)200;

        // A role list as the native lookup hands it: a named category holding roles or sub-lists.
        class Rolelist : INOSMDRolelist, INOSMDRolelistArray
        {
            public string Name { get; set; }
            public NOSMDRolelistType Category { get; set; }
            public List<Role> Roles = new List<Role>();
            public List<INOSMDRolelist> Lists = new List<INOSMDRolelist>();
            /// <summary>
            /// Counts roles and sub-lists together. A list used as an array holds only sub-lists,
            /// so its count is the number of sub-lists.
            /// </summary>
            public int ElementCount { get { return Roles.Count + Lists.Count; } }
            public Role get_ElementAt(int index) { return Roles[index]; }
            public void set_ElementAt(int index, Role role) { Roles[index] = role; }
            /// <summary>
            /// The array interface's indexer reads Lists, while the public one reads Roles. This
            /// lets one class serve both as a role list and as a list of lists.
            /// </summary>
            INOSMDRolelist INOSMDRolelistArray.get_ElementAt(int index) { return Lists[index]; }
        }

        // A disc credited with violinist Anne in the strings and with the Berlin Phil as an orchestra.
        class RolelistFactory : INOSMDRolelistFactory
        {
            public INOSMDRolelist CreateRolelist(INOSMDDiscInfo disc, NOSMDRolelistType type)
            {
                var list = new Rolelist { Category = type };
                // Only Violin and Orchestra get a role; any other type yields an empty list.
                if (type == Violin) list.Roles.Add(new Role { Name = "Anne" });
                if (type == Orchestra) list.Roles.Add(new Role { Name = "Berlin Phil" });
                return list;
            }
            public void GetRolelistCategories(out INOSMDRolelistArray categories, bool flag)
            {
                var list = new Rolelist();
                list.Lists.Add(new Rolelist { Name = "Strings", Category = Strings });
                categories = list;
            }
            public void GetRolelistSubCategories(NOSMDRolelistType type, out INOSMDRolelistArray subCategories)
            {
                var list = new Rolelist();
                if (type == Strings) list.Lists.Add(new Rolelist { Name = "Violin", Category = Violin });
                // Orchestra can be reached only through the Ensemble type, which the top-level
                // categories never list. EnsembleType can therefore be filled only if the factory
                // asks for Ensemble's sub-categories directly.
                if (type == NOSMDRolelistType.NOSMDRolelistType_Ensemble) list.Lists.Add(new Rolelist { Name = "Orchestra", Category = Orchestra });
                subCategories = list;
            }
            public void UpdateRolelist(INOSMDDiscInfo disc, INOSMDRolelist rolelist, bool flag) { }
        }

        [Fact]
        public void InstrumentAndEnsembleTypeAreTheSubcategoryNames()
        {
            var info = new SimpleDiscInfo();
            // The disc is null, and the stub ignores it.
            new SimpleDiscInfoFactory(null, null, null).FillSimpleDiscInfoWithAdvancedInfo(info, null, new RolelistFactory());

            Assert.Equal("Strings", info.MetaData["MITETOR.MetaData.PerformerInstrumentType"]);
            Assert.Equal("Violin", info.MetaData["MITETOR.MetaData.PerformerInstrument"]);
            Assert.Equal("Orchestra", info.MetaData["MITETOR.MetaData.EnsembleType"]);
        }
    }
}
