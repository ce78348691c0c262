using System;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
    /// <summary>
    /// Message numbers cross process boundaries, so existing values must never shift; members
    /// without an explicit value count on from the one above.
    /// </summary>
    [ComVisible(true)]
    [Guid("377131FE-70D6-4146-8B21-F374353983D2")]
    public enum SimpleIpcMessage
    {
        None,
        Active, // The sender is telling others that it is running.
        GlobalMetadataChanged, // The global metadata has changed.
        ObjectIdChanged, // The global metadata has changed an object id
        MediaLibraryChanged, // The media library has changed.
        /// <summary>
        /// Value 5 is left unassigned; Ping is pinned to 6, so inserting a member above it would
        /// not move the values below.
        /// </summary>
        Ping = 6, // Somebody wants to know if you're OK.
        Pingback, // Some asked about you, this is my answer.
        LogOn, // 8 Some client started on this machine.
        LogOff, // 9 This client is quitting on this machine.
        TagsChanged,            // 10 Tags could be changed
        PreGlobalMetadataChanged, // 11: just signalling that the metadata is about to be changed; so that
                                  // mediafiles can be prepared for this change -> from Explorer to MediaFiles

        InternalMediaLibrarySaving,                       // 12
        InternalMediaLibrarySaved,                        // 13
        MediaLibrarySmmSyncing,                           // 14
        MediaLibrarySmmSynced,                            // 15
        MediaLibrarySmmSyncContinuing,                    // 16
        NeverSent,                                        // 17: For testing the pipe to flib, always failing.
        KwikBlockThumbnailExtraction,                     // 18: Create a thumbnail, no matter what mediastatus says(sent by Flib)
        ThumbnailChanged,                                 // 19: A thumbnail has changed(sent by Flib)
        ThumbnailDatabaseCorrupted,                       // 20: client should restart Flib
        MutexStillAlive,                                  // 21: a MutexTask still waits for the global mutex
        OnLocalDataChangedEvent,                          // 22: the global metadata store raised its MetadataChanged event

        /// <summary>
        /// Start of a separate block at 240; the three Debug values follow as 241 to 243.
        /// </summary>
        Waiting = 0x00f0,
        Debug1,
        Debug2,
        Debug3,

        /// <summary>
        /// 256 plus a SharedObjectId value gives that object's change message, for example
        /// RecentFilesList 1 gives 257.
        /// </summary>
        SharedDataStoreChanged =                    0x0100,
        SharedDataStoreRecentFilesChanged,          // 257
        SharedDataStoreIndexedFolderSettingsConsumerChanged,          // 258
        SharedDataStoreIndexedFolderSettingsAdvancedHobbyistChanged,  // 259
        SharedDataStoreTestObject1Changed,  // 260
        SharedDataStoreTestObject2Changed,  // 261
        SharedDataStoreIndexedFolderSettingsN11CommonChanged,  // 262

        /// <summary>
        /// Single-bit values from here on, set apart from the low-numbered messages above.
        /// </summary>
        TaskProcessChunk =                          0x0400,
        TaskCompleted =                             0x0800,
        
        Atom =                                      0x4000,
        Echo =                                      0x8000,
    }
}
