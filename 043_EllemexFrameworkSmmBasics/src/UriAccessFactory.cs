/*
 * Opens COM accessor objects for URIs. A factory is created once during type initialization, and
 * each call maps the requested interface type T to an accessor name registered in a static table.
 * When the COM class cannot be created because of a COM error or a missing file, the factory stays
 * null and OpenUriAs returns null for every request. AddAccessor extends the table at run time.
 * GetAccessorForId uses the same table but asks a directory object instead of the factory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using DeviceConnectorLib;
using Ellemex.Framework.Toolkit;
using NMDataServicesLib;

namespace Ellemex.Framework.SmmBasics
{
    public static class UriAccessFactory
    {
        /// <summary>
        /// The field initializer runs once; an exception rethrown from CreateFactory reaches
        /// callers as TypeInitializationException.
        /// </summary>
        private static INMDSUriAccessFactory uriAccessFactory = CreateFactory();

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "The exception is re-raised")]
        private static INMDSUriAccessFactory CreateFactory()
        {
            try
            {
                return new NMDSUriAccessFactoryClass();
            }
            catch (Exception ex)
            {
                // Only COM failures and FileNotFoundException are treated as an absent component;
                // anything else is logged and rethrown.
                if (ex.IsComException() || (ex is FileNotFoundException))
                {
                    // e.g. E_CLASSNOTREGISTERED
                    // or from an installation where NMDataServices is absent/broken
                    return null;
                }

                Logger.Error(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Keys are the interface types passed as T; two metadata interfaces share one accessor
        /// name.
        /// </summary>
        private static Dictionary<Type, string> accessorMap = new Dictionary<Type, string>
            {
                { typeof(INMDSDirEntryBasicInfo), "NMDS.Accessor.BasicInfo" },
                { typeof(INMDSDirectory), "NMDS.Accessor.Directory" },
                { typeof(INMDSGetObjectMediaType), "NMDS.Accessor.GetObjectMediaType" },
                { typeof(INMDSGetObjectMetaData2), "NMDS.Accessor.GetObjectMetaData" },
                { typeof(INMDSGetObjectMetaData), "NMDS.Accessor.GetObjectMetaData" },
                { typeof(INMDSGetObjectThumbnail), "NMDS.Accessor.GetObjectThumbnail" },
                { typeof(INMDSGetObjectThumbnail2), "NMDS.Accessor.GetObjectThumbnail2" },
                { typeof(INMDSCreateStream), "NMDS.Accessor.CreateStream" },
                { typeof(INMDSFileSystemOperations), "NMDS.Accessor.FilesystemOperations" },
                { typeof(INMDSDirEntrySourceInfo), "NMDS.Accessor.SourceInfo" },
                { typeof(INMDSSubscribeEvents), "NMDS.Accessor.SubscribeEvents" },
                { typeof(INMDevSDeviceInfo), "NMDevS.Accessor.DeviceInfo" },
                { typeof(INMDSDeviceControl), "NMDevS.Accessor.DeviceControl" },
                { typeof(INMDevSPlaceholderTranslator), "NMDevS.Accessor.PlaceholderTranslator" },
            };

        /// <summary>
        /// Before using UriAccessFactory inside NtcppInterface it is mandatory to call UriAccessFactory.Initialize().
        /// </summary>
        public static void Initialize()
        {
            // Debug.Assert is compiled only in DEBUG builds, so in release builds this method does
            // nothing. In debug builds it reports TraceApartmentState when the thread is not MTA.
            System.Diagnostics.Debug.Assert(Utilities.IsApartmentStateMTA, TraceApartmentState);
        }

        public static void AddAccessor(Type accessorType, string accessorName)
        {
            // Registering the same pair twice is a no-op, and several types may share one name. A
            // different name for a type that is already mapped throws ArgumentException naming the
            // existing accessor.
            if (accessorMap.ContainsKey(accessorType))
            {
                if (accessorMap[accessorType] == accessorName)
                {
                    return; // already registered
                }
                else
                {
                    throw new ArgumentException(String.Format(
                        CultureInfo.InvariantCulture,
                        "The accessorType is already connected to another accessorName:{0}",
                        accessorMap[accessorType]),
                        "accessorName");
                }
            }
            accessorMap[accessorType] = accessorName;
        }

        //NOTE: This function presents a boundary line between:
        //
        //      "the .NET domain" and "the COM domain"
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Calling a .NET function, not a COM interface method.")]
        public static T OpenUriAs<T>(Uri uri) where T : class
        {
            // Checked before the uri null check, so without a factory even a null uri returns null
            // instead of throwing.
            if (uriAccessFactory == null)
            {
                return default(T);
            }

            // Throws KeyNotFoundException when T was never mapped.
            var accessorName = accessorMap[typeof(T)];
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }
            string absoluteUri = uri.AbsoluteUri;
            if (absoluteUri.EndsWith(":///", StringComparison.Ordinal))
            {
                absoluteUri = absoluteUri.Replace("///", "//");
            }
            try
            {
                // The cast throws InvalidCastException if the returned object does not implement
                // T, and that exception propagates. COM errors from the open yield null, and other
                // exceptions propagate as well.
                return (T)uriAccessFactory.OpenUriAs(absoluteUri, accessorName);
            }
            catch (Exception ex)
            {
                if (ex.IsComException())
                {
                    return default(T);
                }
                throw;
            }
        }

        //NOTE: The OpenUriAs_XXX methods can open only the given directory.
        //In order to object from inside the directory use GetAccessorFor_XXX from INMDSDirectory Interface.
        /// <summary>
        /// Gets the interface accessor connected to NMDSDirectory. 
        /// </summary>
        /// <typeparam name="T">The type of the accessor interface.</typeparam>
        /// <param name="directory">The directory that contains the entry.</param>
        /// <param name="entryId">The entry's ID of the object which to open.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Method parameter is checked - but 'directory' is from a COM interface where access is through IDispatch.")]
        public static T GetAccessorForId<T>(this INMDSDirectory directory, string entryId) where T : class
        {
            if (directory == null)
            {
                throw new ArgumentNullException("directory");
            }
            // Does not check the factory, so it works through the directory object even when the
            // factory is null; an unmapped T throws KeyNotFoundException.
            var accessorName = accessorMap[typeof(T)];
            return (T)directory.GetAccessorForId(entryId, accessorName);
        }

        /// <summary>
        /// Used only as the assert message in Initialize.
        /// </summary>
        private static string TraceApartmentState
        {
            get
            {
                return "YOU ARE CALLING INTO THE UriAccessFactory, BUT THE ApartmentState IS NOT ApartmentState.MTA OR ApartmentState.Unknown! \nRemarks:\n1. When calling a COM object, the .NET runtime must create an Apartment for the thread calling it. \n   The type of the created apartment is the ApartmentState. \n   If the ApartmentState is not set (==Unknown), the created Apartment is MTA. \n2. For the UriAccessFactory, THIS Apartment SHOULD be MTA, for performance reasons.\n3. In WPF apps, the main thread usually has ApartmentState == ApartmentState.STA. \n   Also the main thread does all the UI. So when the main thread is used to e.g. \n   scan slow devices, it is very bad for the reactivity of the app. ";
            }
        }
    }
}
