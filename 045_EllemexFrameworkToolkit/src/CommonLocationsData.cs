/*
 * Nothing here has state or a required call order: every value is a get-only property that returns
 * a constant string, and a value is reached by walking the class nesting from generation to
 * product line to an application, folder or registry group. Any string change alters the name,
 * folder or registry path that readers of this table resolve.
 */
namespace Ellemex.Framework.Toolkit.CommonLocationsData
{
    /// <summary>
    /// Location table that CommonLocations reads by reflection: GENERATION_id*, then
    /// PRODUCT_LINE_*, then APPLICATION_id* (name, subkey, folder), FOLDERS and the REGISTRY_*
    /// pairs (HKLM, HKCU). Names are normalized as CommonLocationsNameNormalizer does. It holds
    /// generation 11 and the application ids that the suite's code names.
    /// </summary>
    public static class ELLEMEX
    {
        public static class GENERATION_id11
        {
            public static class PRODUCT_LINE_Ellemex
            {
                /// <summary>
                /// The subkey puts the generation number 11 and a backslash in front of the name,
                /// while name and folder return the same bare string.
                /// </summary>
                public static class APPLICATION_id87
                {
                    public static string name { get { return "Info Nugget"; } }
                    public static string subkey { get { return @"11\Info Nugget"; } }
                    public static string folder { get { return "Info Nugget"; } }
                }

                /// <summary>
                /// Folder values are relative paths. ALLUSERS and CURRENTUSER return the same root,
                /// SHARED_FOR_ALL adds a Shared segment under it, and SHARED_FOR_GENERATION puts
                /// the 11 segment before that Shared.
                /// </summary>
                public static class FOLDERS
                {
                    public static string ALLUSERS { get { return "Ellemex"; } }
                    public static string CURRENTUSER { get { return "Ellemex"; } }
                    public static string SHARED_FOR_ALL { get { return @"Ellemex\Shared"; } }
                    public static string SHARED_FOR_GENERATION { get { return @"Ellemex\11\Shared"; } }
                }

                /// <summary>
                /// Registry values are subkeys without a hive. In every pair in this class the HKLM
                /// and HKCU properties return the same path, so picking one by hive yields
                /// identical strings.
                /// </summary>
                public static class REGISTRY_SHARED_FOR_ALL
                {
                    public static string HKLM { get { return @"Software\Ellemex\Shared"; } }
                    public static string HKCU { get { return @"Software\Ellemex\Shared"; } }
                }

                public static class REGISTRY_SHARED_FOR_LINES
                {
                    public static string HKLM { get { return @"Software\Ellemex\11\Shared"; } }
                    public static string HKCU { get { return @"Software\Ellemex\11\Shared"; } }
                }

                /// <summary>
                /// Returns the same paths as REGISTRY_SHARED_FOR_LINES, but as separate literals,
                /// so editing one group leaves the other unchanged.
                /// </summary>
                public static class REGISTRY_SHARED_FOR_APPLICATIONS
                {
                    public static string HKLM { get { return @"Software\Ellemex\11\Shared"; } }
                    public static string HKCU { get { return @"Software\Ellemex\11\Shared"; } }
                }

                public static class REGISTRY_INSTALLATION
                {
                    public static string HKLM { get { return @"Software\Ellemex\11\Installation"; } }
                    public static string HKCU { get { return @"Software\Ellemex\11\Installation"; } }
                }

                /// <summary>
                /// The application root omits the generation segment, so it sits one level above
                /// the shared and installation keys of generation 11.
                /// </summary>
                public static class REGISTRY_APPLICATIONS
                {
                    public static string HKLM { get { return @"Software\Ellemex"; } }
                    public static string HKCU { get { return @"Software\Ellemex"; } }
                }
            }
        }
    }
}
