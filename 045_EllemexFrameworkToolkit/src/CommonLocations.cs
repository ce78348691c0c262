/*
 * Resolves the folders and registry paths an application uses from a policy's generation, product
 * line and application id, and reads a few shared settings from the registry. ReadSettings walks
 * nested types of the CommonLocationsData.ELLEMEX type by reflection, passing each name through
 * CommonLocationsNameNormalizer, and stores the static string properties it finds in fields. One
 * product line gets fixed values instead, and missing policy values null the fields. The
 * constructor does a first read, keeps the policy's culture lookup and re-reads whenever the
 * policy raises Changed. The accessors read these fields and look values up under HKCU before
 * HKLM.
 */
using System;
using System.Globalization;
using Microsoft.Win32;
using System.Reflection;
using System.Reflection.Emit;
using System.IO;
using System.Security;


namespace Ellemex.Framework.Toolkit
{
    /// <summary>
    /// Management for CommonLocationsData.ELLEMEX.* classes. Applications in suite (Applications, PhotoSnap)
    /// are required to store their data in designated locations. This helps figure the right place.
    /// </summary>
    public class CommonLocations
    {
        #region Configuration settings
        /// <summary>
        /// These fields are set together by ReadSettings, ReadSettingsForTest or ClearSettings.
        /// They are null after ClearSettings, while a missing data property leaves an empty string
        /// rather than null.
        /// </summary>
        string generation;
        string productline;
        string folderAllUsers;
        string folderCurrentUser;
        string folderSharedForAll;
        string folderSharedForGeneration;
        string regSharedForAllHklm;
        string regSharedForAllHkcu;
        string regSharedForGroupsHklm;
        string regSharedForGroupsHkcu;
        string regSharedForAppsHklm;
        string regSharedForAppsHkcu;
        string regInstallationHklm;
        string regInstallationHkcu;
        string regAppsHklm;
        string regAppsHkcu;
        string appId;
        string appName;
        string appSubkey;
        string appFolder;
        /// <summary>
        /// Culture lookup taken from the policy after the first successful read; GlobalLanguage
        /// passes the registry string to it.
        /// </summary>
        Func<string, CultureInfo> findAvailableCulture;
        #endregion

        #region Service functions
        /// <summary>
        /// Returns subclass of the type. Throws FrameworkException, if specified name doesn't exist.
        /// </summary>
        /// <param name="t">Type to search in.</param>
        /// <param name="childName">The name of subtype to find (as string).</param>
        /// <returns>The subtype found.</returns>
        private static Type GetSubclass(Type t, string childName)
        {
            if (t == null) throw new ArgumentNullException("t");
            // Looks the nested type up under its normalized name: 'SHARED-FOR-ALL' becomes
            // 'SHARED_FOR_ALL', and 'PRODUCT_LINE_' plus 'Line A' becomes 'PRODUCT_LINE_Line_A'.
            string n = CommonLocationsNameNormalizer.Normalize(childName);
            // GetNestedType without binding flags finds public nested types only.
            Type s = t.GetNestedType(n);
            // The message names the normalized string, which may differ from what the policy
            // supplied.
            if (s == null) { throw new FrameworkException("Common location initialization failed: cannot find '" + n + "' at " + t.Name); }
            return s;
        }

        /// <summary>
        /// Reads specified property from the type and returns its value.
        /// </summary>
        /// <param name="t">Type to search in.</param>
        /// <param name="childName">Property to find.</param>
        /// <returns>Empty string, if the property doesn't exist. Value otherwise.</returns>
        private static string GetProperty(Type t, string childName)
        {
            if (t == null) throw new ArgumentNullException("t");
            PropertyInfo pi = t.GetProperty(CommonLocationsNameNormalizer.Normalize(childName));
            // An absent property is reported as an empty string, not an error, so optional entries
            // need not exist.
            if (pi == null) return "";
            // Reads a static property; the cast throws InvalidCastException if the property holds
            // something other than a string.
            return (string)(pi.GetValue(null, null));
        }

        /// <summary>
        /// Reads specified registry settings for HKLM and HKCU. Returned "" for settings which were not
        /// specified.
        /// </summary>
        /// <param name="from">From which type the subtype should be searched.</param>
        /// <param name="subtype">The name of subtype</param>
        /// <param name="hklm">Variable which will be set to the value from hklm.</param>
        /// <param name="hkcu">Variable which will be set to the value from hkcu.</param>
        private static void ReadRegSettings(Type from, string subtype, out string hklm, out string hkcu)
        {
            // Example: subtype 'REGISTRY-INSTALLATION' resolves the nested type
            // REGISTRY_INSTALLATION and reads its HKLM and HKCU properties, either of which may
            // come back empty.
            Type t = GetSubclass(from, subtype);
            hklm = GetProperty(t, "HKLM");
            hkcu = GetProperty(t, "HKCU");
        }
        #endregion

        public void ReadSettings(IApplicationPolicy pol)
        {
            // Wrapping the error in FrameworkException lets the constructor's handler catch a null
            // policy, clear the fields and log before rethrowing.
            if (pol == null) throw new FrameworkException("Incorrect initialization of common locations", new ArgumentNullException("pol"));
            generation = pol.GetGeneration();
            productline = pol.GetProductLine();
            appId = pol.GetApplicationId();
            // This product line skips the reflection lookup entirely and uses hard-coded values
            // built from appId.
            if (productline == "WPF Examples")
            {
                ReadSettingsForTest();
                return;
            }
            // Any missing policy value leaves the instance unconfigured rather than failing, and
            // the accessors then see null fields.
            if (generation == null || productline == null || appId == null)
            {
                ClearSettings();
                return;
            }

            Assembly ass = Assembly.GetExecutingAssembly();
            // The data root is looked up by its full name in this assembly, and each level below
            // it is found relative to the previous one.
            Type ellemex = ass.GetType("Ellemex.Framework.Toolkit.CommonLocationsData.ELLEMEX");
            // The levels are the generation, then the product line within it, then the application
            // within the product line. A missing level throws FrameworkException from GetSubclass,
            // leaving earlier fields already assigned.
            Type t1 = GetSubclass(ellemex, "GENERATION_id" + generation);
            Type t2 = GetSubclass(t1, "PRODUCT_LINE_" + productline);
            Type t3 = GetSubclass(t2, "APPLICATION_id" + appId);
            appName = GetProperty(t3, "name");
            appSubkey = GetProperty(t3, "subkey");
            appFolder = GetProperty(t3, "folder");
            // Folder and registry groups hang off the product line, not the application, so every
            // application in a line reads the same ones.
            Type t4 = GetSubclass(t2, "FOLDERS");
            folderAllUsers = GetProperty(t4, "ALLUSERS");
            folderCurrentUser = GetProperty(t4, "CURRENTUSER");
            folderSharedForAll = GetProperty(t4, "SHARED-FOR-ALL");
            folderSharedForGeneration = GetProperty(t4, "SHARED-FOR-GENERATION");
            ReadRegSettings(t2, "REGISTRY-SHARED-FOR-ALL",
                out regSharedForAllHklm, out regSharedForAllHkcu);
            ReadRegSettings(t2, "REGISTRY-SHARED-FOR-LINES",
                out regSharedForGroupsHklm, out regSharedForGroupsHkcu);
            ReadRegSettings(t2, "REGISTRY-SHARED-FOR-APPLICATIONS",
                out regSharedForAppsHklm, out regSharedForAppsHkcu);
            ReadRegSettings(t2, "REGISTRY-INSTALLATION",
                out regInstallationHklm, out regInstallationHkcu);
            ReadRegSettings(t2, "REGISTRY-APPLICATIONS",
                out regAppsHklm, out regAppsHkcu);
        }

        /// <summary>
        /// Fixed layout for the special product line, with names taken from appId. For example,
        /// appId 'Viewer' gives subkey Examples\Viewer and folder Viewer. Each HKLM/HKCU pair gets
        /// the same path, so both hives are searched at one key.
        /// </summary>
        private void ReadSettingsForTest()
        {
            appName = appId;
            appSubkey = @"Examples\" + appName;
            appFolder = appName;
            folderAllUsers = "Ellemex";
            folderCurrentUser = "Ellemex";
            folderSharedForAll = @"Ellemex\Shared";
            folderSharedForGeneration = @"Ellemex\Examples\Shared";
            regSharedForAllHklm = regSharedForAllHkcu = @"Software\Ellemex\Shared";
            regSharedForGroupsHklm = regSharedForGroupsHkcu = regSharedForAppsHklm = regSharedForAppsHkcu = @"Software\Ellemex\Examples\Shared";
            regInstallationHklm = regInstallationHkcu = @"Software\Ellemex\Examples\Installation";
            regAppsHklm = regAppsHkcu = @"Software\Ellemex";
        }

        /// <summary>
        /// Returns every location field to null. It runs for missing policy values and after a
        /// failed first read, so no half-filled mix of values remains.
        /// </summary>
        private void ClearSettings()
        {
            appName = null;
            appSubkey = null;
            appFolder = null;
            folderAllUsers = folderCurrentUser = folderSharedForAll = folderSharedForGeneration = null;
            regSharedForAllHklm = regSharedForAllHkcu = null;
            regSharedForGroupsHklm = regSharedForGroupsHkcu = null;
            regSharedForAppsHklm = regSharedForAppsHkcu = null;
            regInstallationHklm = regInstallationHkcu = null;
            regAppsHklm = regAppsHkcu = null;
        }

        public CommonLocations(IApplicationPolicy pol)
        {
            try
            {
                // Only FrameworkException is handled. A null policy arrives here as one, so the
                // lines after this block never run with pol null.
                ReadSettings(pol);
            }
            catch (FrameworkException exc)
            {
                ClearSettings();
                Logger.Error("Configuring common locations resulted in exception", exc);
                // Rethrows after clearing, so construction fails and no instance is returned.
                throw;
            }
            findAvailableCulture = pol.FindAvailableCulture;
            // Each policy change repeats ReadSettings outside the handler above. An exception
            // there goes to the code raising Changed, and fields assigned before the failure keep
            // their new values.
            pol.Changed += delegate(object s, EventArgs e) { ReadSettings(pol); };
        }

        /// <summary>
        /// Opens a subkey, or returns null when it is missing, the path is invalid or access is
        /// denied; the caller must dispose a returned key.
        /// </summary>
        private static RegistryKey TryOpenRegChild(RegistryKey root, string path, bool writable)
        {
            try
            {
                var o = root.OpenSubKey(path, writable);
                if (o != null) return o;
            }
            catch (System.ArgumentException)
            {
            }
            catch (System.Security.SecurityException)
            {
            }
            return null;
        }

        /// <summary>
        /// Succeeds only when the value exists and already has type T. For example, a DWORD value
        /// comes back as int, so T int matches it but T string does not. Missing keys, wrong types
        /// and the caught access errors all give false with default(T).
        /// </summary>
        private static bool ReadFromRegistry<T>(RegistryKey root, string path, string attr, out T value)
        {
            try
            {
                // The key is disposed after reading; only the value read leaves the method.
                using (RegistryKey rkey = root.OpenSubKey(path))
                {
                    if (rkey != null)
                    {
                        object attrValue = rkey.GetValue(attr);
                        if (attrValue is T)
                        {
                            value = (T)attrValue;
                            return true;
                        }
                    }
                }
            }
            catch (System.ArgumentException)
            {
            }
            catch (System.Security.SecurityException)
            {
            }
            catch (System.IO.IOException)
            {
            }
            catch (System.UnauthorizedAccessException)
            {
            }
            value = default(T);
            return false;
        }

        /// <summary>
        /// HKCU wins over HKLM: a value found under HKCU is returned even if HKLM holds a different
        /// one. A null path skips that hive, and when neither hive yields a value the result is
        /// false with default(T).
        /// </summary>
        static private bool ReadFromHkcuOrHklm<T>(string hkcu, string hklm, string attr, out T value)
        {
            if (hkcu != null)
            {
                if (ReadFromRegistry(Registry.CurrentUser, hkcu, attr, out value))
                {
                    return true;
                }
            }
            if (hklm != null)
            {
                if (ReadFromRegistry(Registry.LocalMachine, hklm, attr, out value))
                {
                    return true;
                }
            }
            value = default(T);
            return false;
        }

        #region Accessor functions
        public CultureInfo GlobalLanguage
        {
            get
            {
                // get global language
                string s;
                // FamilyLanguage is read from the shared-for-applications key. When neither hive
                // holds it as a string, null is returned without calling the culture lookup.
                if (ReadFromHkcuOrHklm(regSharedForAppsHkcu, regSharedForAppsHklm, "FamilyLanguage", out s))
                {
                    return findAvailableCulture(s);
                }
                return null;
            }
        }

        public string ApplicationName
        {
            get
            {
                return appName;
            }
        }

        public bool MUIEnabled
        {
            get
            {
                int i;
                // MUI is on unless a DisableMUI DWORD is found and is non-zero. Absent or non-int
                // gives true, HKCU 0 gives true whatever HKLM says, and HKCU missing with HKLM 1
                // gives false.
                return (!ReadFromHkcuOrHklm(regSharedForAppsHkcu, regSharedForAppsHklm, "DisableMUI", out i)
                    || i == 0);
            }
        }

        public string LocalApplicationDataFolder
        {
            get
            {
                // Empty when the special folder is unavailable, in which case no path is built.
                string s = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                if (String.IsNullOrEmpty(s))
                {
                    return null;
                }
                try
                {
                    // Combines local AppData, then the current-user folder, then the application
                    // folder. After ClearSettings both are null, so Path.Combine throws
                    // ArgumentNullException, which is logged and turns into a null result.
                    string t = System.IO.Path.Combine(s, folderCurrentUser);
                    string u = Path.Combine(t, appFolder);
                    return u;
                }
                catch (ArgumentNullException e)
                {
                    Logger.Error("Internal error: local/ellemex AppData is null", e);
                }
                catch (ArgumentException e)
                {
                    Logger.Error("Invalid characters in path", e);
                }
                return null;

            }
        }

        #endregion

    }
}
