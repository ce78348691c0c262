// Stand-in for the native MITETOR web plug-in's COM interop: the MITETORWebClass coclass, one
// object implementing every plug-in interface. It lists the communities the web-community code
// names, with their sign-in kind, and keeps the selected provider and the property bag. The
// community web services it talks to are not rebuilt: it is never signed in, and every call that
// needs the service fails the way the native plug-in reports failure (false plus ErrorMessage, or
// a COMException).
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using NMCoFoundationLib;

namespace MITETORWebDSPluginLib
{
    public class MITETORWebClass : INOSWeb, INOSWebUpload, INOSWebUpdate, INOSWebAuthorization, INOSWebAuthorization2,
        INOSWebLogin, INOSWebInfo, INOSWebErrorInfo
    {
        private const string NotAvailable = "The MITETOR web service is not available.";

        // The provider ids the callers have strings for (IDS_<ID>_FRIENDLYNAME, _BENEFITS) and their
        // sign-in kind: those with a credential type (IDS_<ID>_CREDENTIALTYPE) sign in with user name
        // and password, the others in the browser.
        private static readonly Dictionary<string, MITETORAuthType> Providers = new Dictionary<string, MITETORAuthType>
        {
            { "myspace", MITETORAuthType.AuthTypeLogin },
            { "youtube", MITETORAuthType.AuthTypeLogin },
            { "flickr", MITETORAuthType.AuthTypeAuthorization },
            { "facebook", MITETORAuthType.AuthTypeAuthorization },
            { "kwick", MITETORAuthType.AuthTypeLogin }
        };

        private readonly Dictionary<string, string> _properties = new Dictionary<string, string>();
        private string _errorMessage;

        public string Provider { get; set; }

        public MITETORAuthType AuthType
        {
            get
            {
                MITETORAuthType authType;
                if (Provider == null || !Providers.TryGetValue(Provider, out authType))
                    throw Unavailable();
                return authType;
            }
        }

        public IDictionary<string, string> Property
        {
            get { return _properties; }
        }

        // Every listed provider takes uploads and downloads alike.
        public INMCFStringEnumerator EnumProviderIds(MITETORUsageType usageType)
        {
            var ids = new NMCFStringListClass();
            foreach (string id in Providers.Keys)
                ids.Add(id);
            return ids.GetEnumerator();
        }

        public bool UploadStream(IStream stream, string fileName)
        {
            _errorMessage = NotAvailable;
            return false;
        }

        public bool Upload(string fileName)
        {
            _errorMessage = NotAvailable;
            return false;
        }

        public bool IsUpdateAvailable()
        {
            throw Unavailable();
        }

        public bool IsUpdateRequired()
        {
            throw Unavailable();
        }

        public void Update()
        {
            throw Unavailable();
        }

        public bool IsAuthorizationRequired()
        {
            return true;
        }

        public string GetAuthorizationUrl()
        {
            throw Unavailable();
        }

        public void FinishAuthorization()
        {
            throw Unavailable();
        }

        // Nothing is authorized here, so there is nothing left to reset.
        public bool ResetAuthorization()
        {
            return true;
        }

        public void ProcessAuthResponseUrl(string url)
        {
            throw Unavailable();
        }

        public bool LoggedIn
        {
            get { return false; }
        }

        public string UserName
        {
            get { return string.Empty; }
        }

        public bool Login()
        {
            _errorMessage = NotAvailable;
            return false;
        }

        // Never signed in, so signing out always succeeds.
        public bool Logout()
        {
            return true;
        }

        public INMCFConstStringStringDictionary AvailableCategories
        {
            get { throw Unavailable(); }
        }

        public INMCFConstStringList SupportedMediaTypes
        {
            get { throw Unavailable(); }
        }

        public object GetRestriction(string key)
        {
            throw Unavailable();
        }

        public string GetLink(MITETORInfoLinkType linkType)
        {
            throw Unavailable();
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
        }

        private COMException Unavailable()
        {
            _errorMessage = NotAvailable;
            return new COMException(NotAvailable);
        }
    }
}
