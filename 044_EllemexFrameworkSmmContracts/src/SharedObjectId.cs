/*
 * Numbers shared objects through COM in declaration order, from None at 0 to
 * IndexedFolderSettingsN11Common at 6; reordering members renumbers them.
 */
using System;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
    [Guid("0F3FB4C7-84AA-42D3-B93C-F446D41824AA")]
    [ComVisible(true)]
    public enum SharedObjectId
    {
        None,
        RecentFilesList,
        IndexedFolderSettingsConsumer,
        IndexedFolderSettingsAdvancedHobbyist,
        TestObject1,
        TestObject2,
        IndexedFolderSettingsN11Common
    }
}
