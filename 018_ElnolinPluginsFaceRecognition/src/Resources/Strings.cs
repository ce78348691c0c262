/*
 * Exposes each text of the plug-in as a static read-only property. Its getter passes an id string,
 * identical to the property's name, to StringLoader.LoadString and returns the result. Nothing
 * here caches the text, so each read goes through the loader again. A caller that keeps the
 * returned string keeps the text of that moment.
 */
using Elnolin.Sdk.Resources;
using System.Diagnostics.CodeAnalysis;

namespace Elnolin.Plugins.FaceRecognition.Resources
{
    /// <summary>
    /// The plug-in's texts, looked up by id through StringLoader on every read (in the string table
    /// the plug-in's EntryPoint merges, Resources/FaceRecognitionPluginStrings.xaml).
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal static class Strings
    {
        /// <summary>
        /// The loader looks up the id literal, not the property name. Renaming a property therefore
        /// changes nothing for the lookup, but changing a literal needs an entry of the new id in
        /// the string table.
        /// </summary>
        public static string IDS_PLUGIN_FACES_ADDTO_GROUP { get { return StringLoader.LoadString("IDS_PLUGIN_FACES_ADDTO_GROUP"); } }
        public static string IDS_PLUGIN_FACES_ADDTO_GROUP_MANY { get { return StringLoader.LoadString("IDS_PLUGIN_FACES_ADDTO_GROUP_MANY"); } }
        public static string IDS_PLUGIN_FACES_ADD_NAME { get { return StringLoader.LoadString("IDS_PLUGIN_FACES_ADD_NAME"); } }
        public static string IDS_PLUGIN_FACES_ALSOSUGGESTED { get { return StringLoader.LoadString("IDS_PLUGIN_FACES_ALSOSUGGESTED"); } }
        public static string IDS_PLUGIN_FACES_CONFIRMED { get { return StringLoader.LoadString("IDS_PLUGIN_FACES_CONFIRMED"); } }
        public static string IDS_PLUGIN_FACES_CREATEGROUP { get { return StringLoader.LoadString("IDS_PLUGIN_FACES_CREATEGROUP"); } }
        public static string IDS_PLUGIN_FACES_CREATEGROUP_DEFAULTNAME { get { return StringLoader.LoadString("IDS_PLUGIN_FACES_CREATEGROUP_DEFAULTNAME"); } }
        public static string IDS_PLUGIN_FACES_CREATEGROUP_EXIST { get { return StringLoader.LoadString("IDS_PLUGIN_FACES_CREATEGROUP_EXIST"); } }
        public static string IDS_PLUGIN_FACES_CREATEPERSON_EXIST { get { return StringLoader.LoadString("IDS_PLUGIN_FACES_CREATEPERSON_EXIST"); } }
        public static string IDS_PLUGIN_FACES_DELETE_GROUP { get { return StringLoader.LoadString("IDS_PLUGIN_FACES_DELETE_GROUP"); } }
        public static string IDS_PLUGIN_FACES_DELETE_GROUP_QUESTION { get { return StringLoader.LoadString("IDS_PLUGIN_FACES_DELETE_GROUP_QUESTION"); } }
        public static string IDS_PLUGIN_FACES_DELETE_PERSON { get { return StringLoader.LoadString("IDS_PLUGIN_FACES_DELETE_PERSON"); } }
        public static string IDS_PLUGIN_FACES_DELETE_PERSONS { get { return StringLoader.LoadString("IDS_PLUGIN_FACES_DELETE_PERSONS"); } }
        public static string IDS_PLUGIN_FACES_FACES { get { return StringLoader.LoadString("IDS_PLUGIN_FACES_FACES"); } }
        public static string IDS_PLUGIN_FACES_NOTPERSONFACE { get { return StringLoader.LoadString("IDS_PLUGIN_FACES_NOTPERSONFACE"); } }
        public static string IDS_PLUGIN_FACES_REMOVE_PERSON { get { return StringLoader.LoadString("IDS_PLUGIN_FACES_REMOVE_PERSON"); } }
        public static string IDS_PLUGIN_FACES_REMOVE_PERSON_QUESTION { get { return StringLoader.LoadString("IDS_PLUGIN_FACES_REMOVE_PERSON_QUESTION"); } }
        public static string IDS_PLUGIN_FACES_SIMILAR_UNNAMED_PERSON { get { return StringLoader.LoadString("IDS_PLUGIN_FACES_SIMILAR_UNNAMED_PERSON"); } }
        /// <summary>
        /// A new text needs both a property here with its id literal and an entry of that id in the
        /// table; a property alone has no entry for the loader to find.
        /// </summary>
        public static string IDS_PLUGIN_FACES_SUGGESTED { get { return StringLoader.LoadString("IDS_PLUGIN_FACES_SUGGESTED"); } }
    }
}
