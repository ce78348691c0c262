using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ComponentModel;
using System.Resources;
using System.Windows.Markup;
using System.Windows;

namespace MITETOR.StringResources
{
    /// <summary>
    /// Strings type to load string resources
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// Starts null and is filled on the first read of StringResource, then reused for every
        /// later lookup; the XAML file is parsed at most once while the load succeeds.
        /// </summary>
        private static ResourceDictionary _stringResource;

        private static ResourceDictionary StringResource
        {
            get
            {
                // If the loaded root is not a ResourceDictionary, the `as` cast leaves this null,
                // so the load runs again on the next access.
                if (_stringResource == null)
                {
                    // Application.LoadComponent accepts only relative URIs and throws for an
                    // absolute one. The "/Assembly;component/path" form resolves inside the named
                    // assembly, which must be loadable at runtime.
                    var resourceUri = new Uri(
                        "/MITETORWebCommunity.Core;component/Resources/ValbeNix.Strings.xaml", UriKind.RelativeOrAbsolute);
                    _stringResource = Application.LoadComponent(resourceUri) as ResourceDictionary;
                }

                return _stringResource;
            }
        }

        /// <summary>
        /// Loads the string from resource file
        /// </summary>
        /// <param name="key">Key</param>
        /// <returns>Loaded string</returns>
        public static string LoadString(string key)
        {
            // A missing key returns string.Empty. A key whose value is not a string returns null
            // through the `as` cast.
            if (StringResource.Contains(key))
            {
                return StringResource[key] as string;
            }

            // Callers get an empty string rather than null for unknown keys, so they can't tell a
            // missing key from an entry that is really empty.
            return string.Empty;
        }

        /// <summary>
        /// Loads the string from resource file
        /// </summary>
        /// <param name="key">Key</param>
        /// <returns>Loaded string</returns>
        public static string LoadString(StringId key)
        {
            // The enum member name is the dictionary key. Renaming a StringId member changes the
            // key, so the x:Key in the strings XAML must be renamed with it. A StringId value with
            // no named member turns into its number and finds nothing.
            return LoadString(key.ToString());
        }

        #region Resource string properties

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_COMMON_USERCURRENTLYLOGGEDON
        /// </summary>
        public static string IDS_COMMON_USERCURRENTLYLOGGEDON
        {
            // Every property here looks the key up again on each get. An absent key gives empty
            // text, not an exception. These are plain static properties with no change
            // notification, so text bound through x:Static won't refresh by itself.
            get { return LoadString(StringId.IDS_COMMON_USERCURRENTLYLOGGEDON); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_COMMON_CHANGEUSER
        /// </summary>
        public static string IDS_COMMON_CHANGEUSER
        {
            get { return LoadString(StringId.IDS_COMMON_CHANGEUSER); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_COMMON_CHANGEACCOUNT
        /// </summary>
        public static string IDS_COMMON_CHANGEACCOUNT
        {
            get { return LoadString(StringId.IDS_COMMON_CHANGEACCOUNT); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_COMMON_GLOBALCOMMUNITYSETTINGS
        /// </summary>
        public static string IDS_COMMON_GLOBALCOMMUNITYSETTINGS
        {
            get { return LoadString(StringId.IDS_COMMON_GLOBALCOMMUNITYSETTINGS); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_COMMON_UPDATE_REQUIRED
        /// </summary>
        public static string IDS_COMMON_UPDATE_REQUIRED
        {
            get { return LoadString(StringId.IDS_COMMON_UPDATE_REQUIRED); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_COMMON_UPDATE_PROGRESS
        /// </summary>
        public static string IDS_COMMON_UPDATE_PROGRESS
        {
            get { return LoadString(StringId.IDS_COMMON_UPDATE_PROGRESS); }
        }
        /// <summary>
        /// Gets the String value at ResourceKey=IDS_COMMON_LOADING
        /// </summary>
        public static string IDS_COMMON_LOADING
        {
            get { return LoadString(StringId.IDS_COMMON_LOADING); }
        }
        /// <summary>
        /// Gets the String value at ResourceKey=IDS_ENGLISH
        /// </summary>
        public static string IDS_ENGLISH
        {
            // Each display name comes from the same dictionary as every other entry, so it is in
            // the loaded resource's language, not in the language it names.
            get { return LoadString(StringId.IDS_ENGLISH); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_SPANISH
        /// </summary>
        public static string IDS_SPANISH
        {
            get { return LoadString(StringId.IDS_SPANISH); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_JAPANESE
        /// </summary>
        public static string IDS_JAPANESE
        {
            get { return LoadString(StringId.IDS_JAPANESE); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_GERMAN
        /// </summary>
        public static string IDS_GERMAN
        {
            get { return LoadString(StringId.IDS_GERMAN); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_FRENCH
        /// </summary>
        public static string IDS_FRENCH
        {
            get { return LoadString(StringId.IDS_FRENCH); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_ITALIAN
        /// </summary>
        public static string IDS_ITALIAN
        {
            get { return LoadString(StringId.IDS_ITALIAN); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_EXPORT_TITLE
        /// </summary>
        public static string IDS_EXPORT_TITLE
        {
            get { return LoadString(StringId.IDS_EXPORT_TITLE); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_EXPORT_UPLOADTOX
        /// </summary>
        public static string IDS_EXPORT_UPLOADTOX
        {
            get { return LoadString(StringId.IDS_EXPORT_UPLOADTOX); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_EXPORT_UPLOADMEDIA
        /// </summary>
        public static string IDS_EXPORT_UPLOADMEDIA
        {
            get { return LoadString(StringId.IDS_EXPORT_UPLOADMEDIA); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_EXPORT_LEGALDISCLAIMER
        /// </summary>
        public static string IDS_EXPORT_LEGALDISCLAIMER
        {
            get { return LoadString(StringId.IDS_EXPORT_LEGALDISCLAIMER); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_EXPORT_CURRENTPHOTONO
        /// </summary>
        public static string IDS_EXPORT_CURRENTPHOTONO
        {
            get { return LoadString(StringId.IDS_EXPORT_CURRENTPHOTONO); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_EXPORT_CURRENTITEMTITLE
        /// </summary>
        public static string IDS_EXPORT_CURRENTITEMTITLE
        {
            get { return LoadString(StringId.IDS_EXPORT_CURRENTITEMTITLE); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_EXPORT_UPLOADINGFILENOFM
        /// </summary>
        public static string IDS_EXPORT_UPLOADINGFILENOFM
        {
            get { return LoadString(StringId.IDS_EXPORT_UPLOADINGFILENOFM); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_EXPORT_UPLOADVIEWCAPTION
        /// </summary>
        public static string IDS_EXPORT_UPLOADVIEWCAPTION
        {
            get { return LoadString(StringId.IDS_EXPORT_UPLOADVIEWCAPTION); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_EXPORT_UPLOADTOXSUCCESSFUL
        /// </summary>
        public static string IDS_EXPORT_UPLOADTOXSUCCESSFUL
        {
            get { return LoadString(StringId.IDS_EXPORT_UPLOADTOXSUCCESSFUL); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_EXPORT_UPLOADTOXFAILED
        /// </summary>
        public static string IDS_EXPORT_UPLOADTOXFAILED
        {
            get { return LoadString(StringId.IDS_EXPORT_UPLOADTOXFAILED); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_EXPORT_UPLOADNFILESSUCCESSFUL
        /// </summary>
        public static string IDS_EXPORT_UPLOADNFILESSUCCESSFUL
        {
            get { return LoadString(StringId.IDS_EXPORT_UPLOADNFILESSUCCESSFUL); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_EXPORT_UPLOADNFILESFROMMSUCCESSFUL
        /// </summary>
        public static string IDS_EXPORT_UPLOADNFILESFROMMSUCCESSFUL
        {
            get { return LoadString(StringId.IDS_EXPORT_UPLOADNFILESFROMMSUCCESSFUL); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_EXPORT_UPLOADSUCCESSFUL_TELLFIRENDS
        /// </summary>
        public static string IDS_EXPORT_UPLOADSUCCESSFUL_TELLFIRENDS
        {
            // This spelling is the lookup key. The property, the StringId member and the XAML
            // x:Key must stay spelled alike, or the property returns empty text.
            get { return LoadString(StringId.IDS_EXPORT_UPLOADSUCCESSFUL_TELLFIRENDS); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_AUTHENTICATION_WEBVIEW_TITLE
        /// </summary>
        public static string IDS_AUTHENTICATION_WEBVIEW_TITLE
        {
            get { return LoadString(StringId.IDS_AUTHENTICATION_WEBVIEW_TITLE); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_AUTHENTICATION_SIGNUP
        /// </summary>
        public static string IDS_AUTHENTICATION_SIGNUP
        {
            get { return LoadString(StringId.IDS_AUTHENTICATION_SIGNUP); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_AUTHENTICATION_MEMBERALREADY
        /// </summary>
        public static string IDS_AUTHENTICATION_MEMBERALREADY
        {
            get { return LoadString(StringId.IDS_AUTHENTICATION_MEMBERALREADY); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_AUTHENTICATION_WHYSIGNUP
        /// </summary>
        public static string IDS_AUTHENTICATION_WHYSIGNUP
        {
            get { return LoadString(StringId.IDS_AUTHENTICATION_WHYSIGNUP); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_AUTHENTICATION_AUTH_REQUEST
        /// </summary>
        public static string IDS_AUTHENTICATION_AUTH_REQUEST
        {
            get { return LoadString(StringId.IDS_AUTHENTICATION_AUTH_REQUEST); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_AUTHENTICATION_AUTHORIZE
        /// </summary>
        public static string IDS_AUTHENTICATION_AUTHORIZE
        {
            get { return LoadString(StringId.IDS_AUTHENTICATION_AUTHORIZE); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_AUTHENTICATION_AUTH_ABOUT
        /// </summary>
        public static string IDS_AUTHENTICATION_AUTH_ABOUT
        {
            get { return LoadString(StringId.IDS_AUTHENTICATION_AUTH_ABOUT); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_AUTHENTICATION_LOGIN_REQUEST
        /// </summary>
        public static string IDS_AUTHENTICATION_LOGIN_REQUEST
        {
            get { return LoadString(StringId.IDS_AUTHENTICATION_LOGIN_REQUEST); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_AUTHENTICATION_PASSWORD
        /// </summary>
        public static string IDS_AUTHENTICATION_PASSWORD
        {
            get { return LoadString(StringId.IDS_AUTHENTICATION_PASSWORD); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_AUTHENTICATION_LOGIN_ABOUT
        /// </summary>
        public static string IDS_AUTHENTICATION_LOGIN_ABOUT
        {
            get { return LoadString(StringId.IDS_AUTHENTICATION_LOGIN_ABOUT); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_AUTHENTICATION_LOGIN
        /// </summary>
        public static string IDS_AUTHENTICATION_LOGIN
        {
            get { return LoadString(StringId.IDS_AUTHENTICATION_LOGIN); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_AUTHENTICATION_WHATIS
        /// </summary>
        public static string IDS_AUTHENTICATION_WHATIS
        {
            get { return LoadString(StringId.IDS_AUTHENTICATION_WHATIS); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_AUTHENTICATION_AUTHOR_FAILED
        /// </summary>
        public static string IDS_AUTHENTICATION_AUTHOR_FAILED
        {
            get { return LoadString(StringId.IDS_AUTHENTICATION_AUTHOR_FAILED); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_AUTHENTICATION_LOGOUT_FAILED
        /// </summary>
        public static string IDS_AUTHENTICATION_LOGOUT_FAILED
        {
            get { return LoadString(StringId.IDS_AUTHENTICATION_LOGOUT_FAILED); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_AUTHENTICATION_LOGOIN_FAILED
        /// </summary>
        public static string IDS_AUTHENTICATION_LOGOIN_FAILED
        {
            // The key is used exactly as spelled here, so it must match the StringId member and
            // the dictionary entry character for character.
            get { return LoadString(StringId.IDS_AUTHENTICATION_LOGOIN_FAILED); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_PROPERTY_NOPROPERTIES
        /// </summary>
        public static string IDS_PROPERTY_NOPROPERTIES
        {
            get { return LoadString(StringId.IDS_PROPERTY_NOPROPERTIES); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_PROPERTY_KEYWORDS
        /// </summary>
        public static string IDS_PROPERTY_KEYWORDS
        {
            get { return LoadString(StringId.IDS_PROPERTY_KEYWORDS); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_PROPERTY_CATEGORY
        /// </summary>
        public static string IDS_PROPERTY_CATEGORY
        {
            get { return LoadString(StringId.IDS_PROPERTY_CATEGORY); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_PROPERTY_LANGUAGE
        /// </summary>
        public static string IDS_PROPERTY_LANGUAGE
        {
            get { return LoadString(StringId.IDS_PROPERTY_LANGUAGE); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_PROPERTY_PRIVATE
        /// </summary>
        public static string IDS_PROPERTY_PRIVATE
        {
            get { return LoadString(StringId.IDS_PROPERTY_PRIVATE); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_ERROR_SOMEFILESCANNOTBEUPLOADED
        /// </summary>
        public static string IDS_ERROR_SOMEFILESCANNOTBEUPLOADED
        {
            get { return LoadString(StringId.IDS_ERROR_SOMEFILESCANNOTBEUPLOADED); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_ERROR_SOMEFILESCOULDNOTBEUPLOADED
        /// </summary>
        public static string IDS_ERROR_SOMEFILESCOULDNOTBEUPLOADED
        {
            get { return LoadString(StringId.IDS_ERROR_SOMEFILESCOULDNOTBEUPLOADED); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_ERROR_FILEFORMATNOTSUPPORTED
        /// </summary>
        public static string IDS_ERROR_FILEFORMATNOTSUPPORTED
        {
            get { return LoadString(StringId.IDS_ERROR_FILEFORMATNOTSUPPORTED); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_ERROR_MAXFILESIZEEXCEEDED
        /// </summary>
        public static string IDS_ERROR_MAXFILESIZEEXCEEDED
        {
            get { return LoadString(StringId.IDS_ERROR_MAXFILESIZEEXCEEDED); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_ERROR_MAXVIDEOLENGTHEXCEEDED
        /// </summary>
        public static string IDS_ERROR_MAXVIDEOLENGTHEXCEEDED
        {
            get { return LoadString(StringId.IDS_ERROR_MAXVIDEOLENGTHEXCEEDED); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_ERROR_COMMUNITYREPORTERROR
        /// </summary>
        public static string IDS_ERROR_COMMUNITYREPORTERROR
        {
            get { return LoadString(StringId.IDS_ERROR_COMMUNITYREPORTERROR); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_ERROR_COMMUNITYSERVERNOTRESPONDING
        /// </summary>
        public static string IDS_ERROR_COMMUNITYSERVERNOTRESPONDING
        {
            get { return LoadString(StringId.IDS_ERROR_COMMUNITYSERVERNOTRESPONDING); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_ERROR_COMMUNITYNOSPACEAVAILABLE
        /// </summary>
        public static string IDS_ERROR_COMMUNITYNOSPACEAVAILABLE
        {
            get { return LoadString(StringId.IDS_ERROR_COMMUNITYNOSPACEAVAILABLE); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_ERROR_NOINTERNETCONNECTION
        /// </summary>
        public static string IDS_ERROR_NOINTERNETCONNECTION
        {
            get { return LoadString(StringId.IDS_ERROR_NOINTERNETCONNECTION); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_ERROR_DUPLICATEFILE
        /// </summary>
        public static string IDS_ERROR_DUPLICATEFILE
        {
            get { return LoadString(StringId.IDS_ERROR_DUPLICATEFILE); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_ERROR_UNKNOWN
        /// </summary>
        public static string IDS_ERROR_UNKNOWN
        {
            get { return LoadString(StringId.IDS_ERROR_UNKNOWN); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_ERROR_CANCELLED
        /// </summary>
        public static string IDS_ERROR_CANCELLED
        {
            get { return LoadString(StringId.IDS_ERROR_CANCELLED); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_TRANFERSTATE_UNKNOWN
        /// </summary>
        public static string IDS_TRANFERSTATE_UNKNOWN
        {
            // Every TRANFERSTATE key in this group shares this spelling with its StringId member
            // and dictionary entry. A rename in one place alone makes the lookup return empty
            // text.
            get { return LoadString(StringId.IDS_TRANFERSTATE_UNKNOWN); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_TRANFERSTATE_NOTSTARTED
        /// </summary>
        public static string IDS_TRANFERSTATE_NOTSTARTED
        {
            get { return LoadString(StringId.IDS_TRANFERSTATE_NOTSTARTED); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_TRANFERSTATE_PREPARING
        /// </summary>
        public static string IDS_TRANFERSTATE_PREPARING
        {
            get { return LoadString(StringId.IDS_TRANFERSTATE_PREPARING); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_TRANFERSTATE_ACTIVE
        /// </summary>
        public static string IDS_TRANFERSTATE_ACTIVE
        {
            get { return LoadString(StringId.IDS_TRANFERSTATE_ACTIVE); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_TRANFERSTATE_PAUSED
        /// </summary>
        public static string IDS_TRANFERSTATE_PAUSED
        {
            get { return LoadString(StringId.IDS_TRANFERSTATE_PAUSED); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_TRANFERSTATE_CANCELLED
        /// </summary>
        public static string IDS_TRANFERSTATE_CANCELLED
        {
            get { return LoadString(StringId.IDS_TRANFERSTATE_CANCELLED); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_TRANFERSTATE_SUCCESSFUL
        /// </summary>
        public static string IDS_TRANFERSTATE_SUCCESSFUL
        {
            get { return LoadString(StringId.IDS_TRANFERSTATE_SUCCESSFUL); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_TRANFERSTATE_FAILED
        /// </summary>
        public static string IDS_TRANFERSTATE_FAILED
        {
            get { return LoadString(StringId.IDS_TRANFERSTATE_FAILED); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_TITLE
        /// </summary>
        public static string IDS_TITLE
        {
            get { return LoadString(StringId.IDS_TITLE); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_DESCRIPTION
        /// </summary>
        public static string IDS_DESCRIPTION
        {
            get { return LoadString(StringId.IDS_DESCRIPTION); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_DETAILS
        /// </summary>
        public static string IDS_DETAILS
        {
            get { return LoadString(StringId.IDS_DETAILS); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_RESULT
        /// </summary>
        public static string IDS_RESULT
        {
            get { return LoadString(StringId.IDS_RESULT); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_OK
        /// </summary>
        public static string IDS_OK
        {
            get { return LoadString(StringId.IDS_OK); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_CANCEL
        /// </summary>
        public static string IDS_CANCEL
        {
            get { return LoadString(StringId.IDS_CANCEL); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_YES
        /// </summary>
        public static string IDS_YES
        {
            get { return LoadString(StringId.IDS_YES); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_NO
        /// </summary>
        public static string IDS_NO
        {
            get { return LoadString(StringId.IDS_NO); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_ERROR
        /// </summary>
        public static string IDS_ERROR
        {
            get { return LoadString(StringId.IDS_ERROR); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_CLOSE
        /// </summary>
        public static string IDS_CLOSE
        {
            get { return LoadString(StringId.IDS_CLOSE); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_CLOSETTIP
        /// </summary>
        public static string IDS_CLOSETTIP
        {
            get { return LoadString(StringId.IDS_CLOSETTIP); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_TELLAFRIEND
        /// </summary>
        public static string IDS_TELLAFRIEND
        {
            get { return LoadString(StringId.IDS_TELLAFRIEND); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_TELLAFRIENDTTIP
        /// </summary>
        public static string IDS_TELLAFRIENDTTIP
        {
            get { return LoadString(StringId.IDS_TELLAFRIENDTTIP); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_VIEWONLINE
        /// </summary>
        public static string IDS_VIEWONLINE
        {
            get { return LoadString(StringId.IDS_VIEWONLINE); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_VIEWONLINETTIP
        /// </summary>
        public static string IDS_VIEWONLINETTIP
        {
            get { return LoadString(StringId.IDS_VIEWONLINETTIP); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_SHOWDETAILS
        /// </summary>
        public static string IDS_SHOWDETAILS
        {
            get { return LoadString(StringId.IDS_SHOWDETAILS); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_UPLOAD
        /// </summary>
        public static string IDS_UPLOAD
        {
            get { return LoadString(StringId.IDS_UPLOAD); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_UPDATE
        /// </summary>
        public static string IDS_UPDATE
        {
            get { return LoadString(StringId.IDS_UPDATE); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_FILESIZE
        /// </summary>
        public static string IDS_FILESIZE
        {
            get { return LoadString(StringId.IDS_FILESIZE); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_TRANSFERRATE
        /// </summary>
        public static string IDS_TRANSFERRATE
        {
            get { return LoadString(StringId.IDS_TRANSFERRATE); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_REMAININGTIME
        /// </summary>
        public static string IDS_REMAININGTIME
        {
            get { return LoadString(StringId.IDS_REMAININGTIME); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_LESSINFORMATION
        /// </summary>
        public static string IDS_LESSINFORMATION
        {
            get { return LoadString(StringId.IDS_LESSINFORMATION); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_MOREINFORMATION
        /// </summary>
        public static string IDS_MOREINFORMATION
        {
            get { return LoadString(StringId.IDS_MOREINFORMATION); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_SPREADTHEWORD
        /// </summary>
        public static string IDS_SPREADTHEWORD
        {
            get { return LoadString(StringId.IDS_SPREADTHEWORD); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_TERMSOFUSE_TEXT
        /// </summary>
        public static string IDS_TERMSOFUSE_TEXT
        {
            get { return LoadString(StringId.IDS_TERMSOFUSE_TEXT); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_TERMSOFUSE_LINK
        /// </summary>
        public static string IDS_TERMSOFUSE_LINK
        {
            get { return LoadString(StringId.IDS_TERMSOFUSE_LINK); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_MYNERO_FRIENDLYNAME
        /// </summary>
        public static string IDS_MYNERO_FRIENDLYNAME
        {
            get { return LoadString(StringId.IDS_MYNERO_FRIENDLYNAME); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_MYSPACE_FRIENDLYNAME
        /// </summary>
        public static string IDS_MYSPACE_FRIENDLYNAME
        {
            get { return LoadString(StringId.IDS_MYSPACE_FRIENDLYNAME); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_YOUTUBE_FRIENDLYNAME
        /// </summary>
        public static string IDS_YOUTUBE_FRIENDLYNAME
        {
            get { return LoadString(StringId.IDS_YOUTUBE_FRIENDLYNAME); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_FLICKR_FRIENDLYNAME
        /// </summary>
        public static string IDS_FLICKR_FRIENDLYNAME
        {
            get { return LoadString(StringId.IDS_FLICKR_FRIENDLYNAME); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_FACEBOOK_FRIENDLYNAME
        /// </summary>
        public static string IDS_FACEBOOK_FRIENDLYNAME
        {
            get { return LoadString(StringId.IDS_FACEBOOK_FRIENDLYNAME); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_KWICK_FRIENDLYNAME
        /// </summary>
        public static string IDS_KWICK_FRIENDLYNAME
        {
            get { return LoadString(StringId.IDS_KWICK_FRIENDLYNAME); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_MYNERO_CREDENTIALTYPE
        /// </summary>
        public static string IDS_MYNERO_CREDENTIALTYPE
        {
            get { return LoadString(StringId.IDS_MYNERO_CREDENTIALTYPE); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_MYSPACE_CREDENTIALTYPE
        /// </summary>
        public static string IDS_MYSPACE_CREDENTIALTYPE
        {
            get { return LoadString(StringId.IDS_MYSPACE_CREDENTIALTYPE); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_YOUTUBE_CREDENTIALTYPE
        /// </summary>
        public static string IDS_YOUTUBE_CREDENTIALTYPE
        {
            get { return LoadString(StringId.IDS_YOUTUBE_CREDENTIALTYPE); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_KWICK_CREDENTIALTYPE
        /// </summary>
        public static string IDS_KWICK_CREDENTIALTYPE
        {
            get { return LoadString(StringId.IDS_KWICK_CREDENTIALTYPE); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_MYNERO_BENEFITS
        /// </summary>
        public static string IDS_MYNERO_BENEFITS
        {
            get { return LoadString(StringId.IDS_MYNERO_BENEFITS); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_YOUTUBE_BENEFITS
        /// </summary>
        public static string IDS_YOUTUBE_BENEFITS
        {
            get { return LoadString(StringId.IDS_YOUTUBE_BENEFITS); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_MYSPACE_BENEFITS
        /// </summary>
        public static string IDS_MYSPACE_BENEFITS
        {
            get { return LoadString(StringId.IDS_MYSPACE_BENEFITS); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_FACEBOOK_BENEFITS
        /// </summary>
        public static string IDS_FACEBOOK_BENEFITS
        {
            get { return LoadString(StringId.IDS_FACEBOOK_BENEFITS); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_FLICKR_BENEFITS
        /// </summary>
        public static string IDS_FLICKR_BENEFITS
        {
            get { return LoadString(StringId.IDS_FLICKR_BENEFITS); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_KWICK_BENEFITS
        /// </summary>
        public static string IDS_KWICK_BENEFITS
        {
            get { return LoadString(StringId.IDS_KWICK_BENEFITS); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_BYTES
        /// </summary>
        public static string IDS_BYTES
        {
            get { return LoadString(StringId.IDS_BYTES); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_BPS
        /// </summary>
        public static string IDS_BPS
        {
            get { return LoadString(StringId.IDS_BPS); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_KBPS
        /// </summary>
        public static string IDS_KBPS
        {
            get { return LoadString(StringId.IDS_KBPS); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_MBPS
        /// </summary>
        public static string IDS_MBPS
        {
            get { return LoadString(StringId.IDS_MBPS); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_GBPS
        /// </summary>
        public static string IDS_GBPS
        {
            get { return LoadString(StringId.IDS_GBPS); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_SEC
        /// </summary>
        public static string IDS_SEC
        {
            get { return LoadString(StringId.IDS_SEC); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_TRANSFERRATETYPE_BPS
        /// </summary>
        public static string IDS_TRANSFERRATETYPE_BPS
        {
            get { return LoadString(StringId.IDS_TRANSFERRATETYPE_BPS); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_TRANSFERRATETYPE_KBPS
        /// </summary>
        public static string IDS_TRANSFERRATETYPE_KBPS
        {
            get { return LoadString(StringId.IDS_TRANSFERRATETYPE_KBPS); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_TRANSFERRATETYPE_MBPS
        /// </summary>
        public static string IDS_TRANSFERRATETYPE_MBPS
        {
            get { return LoadString(StringId.IDS_TRANSFERRATETYPE_MBPS); }
        }

        /// <summary>
        /// Gets the String value at ResourceKey=IDS_TRANSFERRATETYPE_GBPS
        /// </summary>
        public static string IDS_TRANSFERRATETYPE_GBPS
        {
            get { return LoadString(StringId.IDS_TRANSFERRATETYPE_GBPS); }
        }
        #endregion
    }

    /// <summary>
    /// Description attribute whose Description is loaded
    /// from the string resources by its StringId.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = false)]
    public sealed class LocalizableDescriptionAttribute : DescriptionAttribute
    {
        /// <summary>
        /// Assigned Id
        /// </summary>
        private readonly StringId id;

        /// <summary>
        /// Initialize the attribute with a StringId.
        /// </summary>
        /// <param name="id">StringId</param>
        public LocalizableDescriptionAttribute(StringId id)
            : base(id.ToString())
        {
            // The base keeps the member name in DescriptionValue, but the override below never
            // reads it. A missing resource therefore gives an empty description, not the key name.
            this.id = id;
        }

        /// <summary>
        /// Gets the description stored in this attribute.
        /// </summary>
        /// <returns>The description stored in this attribute.</returns>
        public override string Description
        {
            get
            {
                // The text is looked up on every read, not stored, so it follows the dictionary's
                // current content.
                return Strings.LoadString(id);
            }
        }
    }

    /// <summary>
    /// Extension methods on System.Enum that turn a value into the localized text named by its
    /// LocalizableDescriptionAttribute.
    /// </summary>
    public static class LocalizableEnumExtension
    {
        /// <summary>
        /// Extends enum by allowing to localize the output of ToString().
        /// Otherwise the standard ToString() of enum is returned.
        /// </summary>
        /// <param name="theEnum">Enum for this extension</param>
        /// <param name="args">arguments to format string</param>
        /// <returns>Localized string</returns>
        public static string GetLocalizableDescription(this Enum theEnum, params object[] args)
        {
            // The field is found by the value's name, so the value must equal exactly one named
            // member. A combined [Flags] value gives "A, B" and an undefined value gives digits.
            // Neither finds a field, so fi is null and the next line throws.
            var fi = theEnum.GetType().GetField(theEnum.ToString());
            // AllowMultiple is false on the attribute, so at most one entry comes back and
            // attrs[0] is the only candidate.
            var attrs = (LocalizableDescriptionAttribute[])fi.GetCustomAttributes(typeof(LocalizableDescriptionAttribute), false);

            if (attrs.Length > 0)
            {
                // The resource text is always run through string.Format, even with no args.
                // Literal braces in it must be written doubled. A placeholder beyond the args
                // given throws FormatException. For example, "{0} of {1}" with args 2, 5 gives "2
                // of 5".
                return string.Format(attrs[0].Description, args);
            }
            // Without the attribute, args are ignored and the plain member name comes back
            // unlocalized.
            return theEnum.ToString();
        }
    }

    /// <summary>
    /// This markup extension resolves like DynamicResource, through the resource lookup chain of
    /// the element, not through Strings.LoadString. The strings dictionary must be present in that
    /// chain, for example merged into application resources, or the text stays empty. Keys are
    /// checked against StringId before use.
    /// </summary>
    public class StringExtension : DynamicResourceExtension
    {
        #region Construction
        /// <summary>
        /// Needed for the property-syntax form where ResourceKey is assigned after construction.
        /// Until then the key is null.
        /// </summary>
        public StringExtension()
        {
        }

        /// <summary>
        /// Accepts a StringId value or its name as a string, which is what a XAML positional
        /// argument supplies. Either way the key is checked before the base stores it.
        /// </summary>
        public StringExtension(object resourceKey)
            : base(ConvertToString(resourceKey))
        {
        }

        /// <summary>
        /// Tells XAML writers that the constructor parameter "resourceKey" maps to this property.
        /// `new` hides the base property so assignments through this type are validated. An
        /// assignment through a DynamicResourceExtension reference reaches the base setter and
        /// skips the check.
        /// </summary>
        [ConstructorArgument("resourceKey")]
        public new object ResourceKey
        {
            get { return base.ResourceKey; }
            set
            {
                base.ResourceKey = ConvertToString(value);
            }
        }

        /// <summary>
        /// Enum.IsDefined matches names case-sensitively, so "ids_ok" is rejected. A null value
        /// throws ArgumentNullException, and an enum of another type throws ArgumentException.
        /// </summary>
        private static string ConvertToString(object value)
        {
            if (!Enum.IsDefined(typeof(StringId), value))
            {
                // Raised while the XAML is being loaded, so a misspelled key makes the view fail
                // to load rather than show blank text.
                throw new KeyNotFoundException("Undefined string resource: " + value);
            }

            // For a StringId or its name string this yields the member name, the same spelling as
            // the x:Key in the strings dictionary.
            return value.ToString();
        }
        #endregion
    }
}
