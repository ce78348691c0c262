/*
 * Binds a COM coclass, created through the CLSID in its Guid attribute, that keeps preference
 * values keyed by NB_PREFERENCES_PROPERTY_TYPE and collections keyed by
 * NB_PREFERENCES_COLLECTION_TYPE; every body is extern, so each call runs in the native object.
 */
using System.Runtime.InteropServices;
using RenviDor;

namespace RenviDor
{
    [Guid("9BF79345-C431-4B9E-BBF5-32376DD96507")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]
    public class PreferencesClass : IPreferences, Preferences
    {
        /// <summary>
        /// The VARIANT result arrives as a boxed object whose runtime type depends on the native
        /// value stored for eType.
        /// </summary>
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public extern virtual object GetProperty([In] NB_PREFERENCES_PROPERTY_TYPE eType);
        
        [DispId(2)]
        public extern virtual void SetProperty([In] NB_PREFERENCES_PROPERTY_TYPE eType, [In][MarshalAs(UnmanagedType.Struct)] object vValue);
        
        /// <summary>
        /// The result is a raw IUnknown pointer wrapped as object, so it has to be cast to a
        /// collection interface before use.
        /// </summary>
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public extern virtual object GetCollection(NB_PREFERENCES_COLLECTION_TYPE eType);
        
        [DispId(4)]
        public extern virtual void SetCollection(NB_PREFERENCES_COLLECTION_TYPE eType, [In][MarshalAs(UnmanagedType.IUnknown)] object pCollection);
        
        [DispId(5)]
        public extern virtual void Save();
    }
}
