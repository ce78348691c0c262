using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AxShockwaveFlashObjects;

namespace Belnomex.Modules.Flash.ExternalInterface
{
    /// <summary>
    /// Provides a Flash module control.
    /// </summary>
    /// 
    public class ModuleControl : UserControl
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The color of the module background (will be hidden by CSS, though visible when resizing and loading)
        /// </summary>
        [Category("Belnomex Modules")]
        [Description("The color of the module background (will be hidden by CSS, though visible when resizing and loading)")]
        [DisplayName("Background Color")]
        public Color BackgroundColor
        {
            get
            {
                return _backgroundColor;
            }

            set
            {
                _backgroundColor = value;
            }
        }

        /// <summary>
        /// Whether the Flash module should start at launch if all values are set
        /// </summary>
        [Category("Belnomex Modules")]
        [Description("Whether the Flash module should start at launch if all values are set")]
        [DisplayName("Start Automatically")]
        [DefaultValue(true)]
        public bool StartAutomatically
        {
            get
            {
                return _startAutomatically;
            }

            set
            {
                _startAutomatically = value;
                // Runs LoadModule as soon as the last required value arrives. Setting this to
                // false defers loading to an explicit LoadModule call. Setting it to false after
                // loading does not unload.
                AutoStart();
            }
        }

        /// <summary>
        /// Initialized the <see cref="ModuleControl"/> class.
        /// </summary>
        /// 
        public ModuleControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release managed resources as well.</param>
        protected override void Dispose(bool disposing)
        {
            // While loaded, the player is a child control, so base.Dispose disposes it with the
            // other children. After UnloadModule it is no longer a child.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ModuleControl";
            this.Size = new System.Drawing.Size(319, 269);
            this.ResumeLayout(false);
        }

        private Color _backgroundColor = Color.White;
        /// <summary>
        /// Matches the [DefaultValue(true)] on StartAutomatically, so the designer does not
        /// serialize the default.
        /// </summary>
        private bool _startAutomatically = true;

        /// <summary>
        /// Occurs when [module init].
        /// </summary>
        ///
        [Category("Belnomex Modules"),
        Description("Attempt to get initial parameters. Return true if handled.")]
        public event EventHandler<ModuleInitEventArgs> ModuleInit;

        /// <summary>
        /// Occurs when module requests the photo nodes tree from a parent node.
        /// </summary>
        ///
        [Category("Belnomex Modules"),
        Description("Attempt to override the getPhotoNodes service. Return true if handled.")]
        public event EventHandler<ModuleGetPhotoNodesEventArgs> ModuleGetPhotoNodes;

        /// <summary>
        /// Occurs when the module requests the photo items (for a list of filenames).
        /// </summary>
        ///
        [Category("Belnomex Modules"),
        Description("Attempt to override the getPhotoItems service. Return true if handled.")]
        public event EventHandler<ModuleGetPhotoItemsEventArgs> ModuleGetPhotoItems;

        /// <summary>
        /// Occurs when the 'add photos to selection' button is clicked.
        /// </summary>
        ///
        [Category("Belnomex Modules"),
        Description("When the 'add photos to selection' button is clicked. Return true if handled.")]
        public event EventHandler<ModuleAddPhotosToSelectionEventArgs> ModuleAddPhotosToSelection;

        /// <summary>
        /// Occurs when the user wants to select a batch of photos.
        /// </summary>
        ///
        [Category("Belnomex Modules"),
        Description("When the 'select photos' button is clicked. Return true if handled.")]
        public event EventHandler<ModuleSelectPhotosEventArgs> ModuleSelectPhotos;

        /// <summary>
        /// Occurs when the "upload photos" button is clicked.
        /// </summary>
        ///
        [Category("Belnomex Modules"),
        Description("When the 'upload photos' button is clicked. Return true if handled or to prevent redirection.")]
        public event EventHandler<ModuleUploadPhotosEventArgs> ModuleUploadPhotos;

        /// <summary>
        /// Occurs when the user wants to open an editor with specific filename and toolId.
        /// </summary>
        ///
        [Category("Belnomex Modules"),
        Description("When the 'Edit Photo' button is clicked. Return true if handled.")]
        public event EventHandler<ModuleEditPhotoEventArgs> ModuleEditPhoto;

        /// <summary>
        /// Occurs when a save is starting.
        /// </summary>
        ///
        [Category("Belnomex Modules"),
        Description("When the 'save' button is clicked. Return true if handled.")]
        public event EventHandler<ModuleSaveEventArgs> ModuleSave;

        /// <summary>
        /// Occurs when a save is complete.
        /// </summary>
        ///
        [Category("Belnomex Modules"),
        Description("When the save workflow is completed. Return true if handled.")]
        public event EventHandler<ModuleSaveCompleteEventArgs> ModuleSaveComplete;

        /// <summary>
        /// Occurs when creating the local save document is complete
        /// </summary>
        [Category("Belnomex Modules"),
        Description("When the creation of the local save file is complete. Return true if handled.")]
        public event EventHandler<ModuleCreateLocalSaveDocumentCompleteEventArgs> ModuleCreateLocalSaveDocumentComplete;

        /// <summary>
        /// Occurs when creating the local recovery document is complete
        /// </summary>
        [Category("Belnomex Modules"),
        Description("When the creation of the local recovery file is complete. Return true if handled.")]
        public event EventHandler<ModuleCreateLocalRecoveryDocumentCompleteEventArgs> ModuleCreateLocalRecoveryDocumentComplete;

        /// <summary>
        /// Occurs when an image needs to be loaded.
        /// </summary>
        [Category("Belnomex Modules"),
        Description("When an image with a url starting with {external} is loaded.")]
        public event EventHandler<ModuleLoadImageEventArgs> ModuleLoadImage;

        /// <summary>
        /// Occurs when adding to a shopping cart is complete.
        /// </summary>
        [Category("Belnomex Modules"),
        Description("When the add to cart workflow is completed. Return true if handled or to prevent redirection.")]
        public event EventHandler<ModuleAddToCartCompleteEventArgs> ModuleAddToCartComplete;

        /// <summary>
        /// Occurs when closing is complete.
        /// </summary>
        [Category("Belnomex Modules"),
        Description("When the close workflow is completed. Return true if handled or to prevent redirection.")]
        public event EventHandler<ModuleCloseCompleteEventArgs> ModuleCloseComplete;

        /// <summary>
        /// Occurs when the module wants to track a page view.
        /// </summary>
        [Category("Belnomex Modules"),
        Description("When the Module informs of a pageview (tracking and analytics)")]
        public event EventHandler<ModuleTrackPageViewEventArgs> ModuleTrackPageView;

        /// <summary>
        /// Occurs when the module wants to track en event.
        /// </summary>
        [Category("Belnomex Modules"),
        Description("When the Module informs of an event (tracking and analytics)")]
        public event EventHandler<ModuleTrackEventEventArgs> ModuleTrackEvent;

        /// <summary>
        /// Occurs when [module error].
        /// </summary>
        [Category("Belnomex Modules"),
        Description("When the Module throws an error")]
        public event EventHandler<ModuleErrorEventArgs> ModuleError;

        /// <summary>
        /// Occurs when the connectivity status has changed.
        /// </summary>
        [Category("Belnomex Modules"),
        Description("When the report a change in the connectivity status")]
        public event EventHandler<ModuleConnectivityStatusChangeEventArgs> ModuleConnectivityStatusChange;

        /// <summary>
        /// Occurs when the <see cref="ModuleControl"/> encounters an erroneous message.
        /// </summary>
        [Category("Belnomex Modules"),
        Description("When the ModuleControl receives an erroneous message")]
        public event EventHandler<ModuleControlErrorEventArgs> ModuleControlError;

        private FlashPlayer _flashPlayer;

        /// <summary>
        /// Set when UnloadModule runs during a FlashCall dispatch. That dispatch then disposes the
        /// player when it finishes.
        /// </summary>
        private bool _toDispose;
        /// <summary>
        /// True from a successful LoadMovie until UnloadModule. It gates LoadModule and every
        /// outbound call.
        /// </summary>
        private bool _loaded;

        /// <summary>
        /// Number of FlashCall dispatches currently in progress.
        /// </summary>
        private int _inCall;

        private string _launcherPath;
        /// <summary>
        /// Gets or sets the path to the Launcher.swf file as found in the ECommerceBridge\Modules directory.
        /// </summary>
        /// 
        /// <value>The launcher path.</value>
        /// 
        [Category("Belnomex Modules")]
        [Description("The path to the Launcher.swf file as found in the ECommerceBridge\\Modules directory")]
        [DisplayName("Launcher swf Path")]
        public string LauncherPath
        {
            get
            {
                return _launcherPath;
            }

            set
            {
                _launcherPath = value;
                // Each path or URL setter tries to load. Once loaded, a new value has no effect
                // until UnloadModule and LoadModule.
                AutoStart();
            }
        }

        private string _modulePath;
        /// <summary>
        /// Gets or sets the path to the module .swf file (e.g. PhotobookModule.swf) as found in the ECommerceBridge\Modules directory.
        /// </summary>
        /// 
        /// <value>The module path.</value>
        ///
        [Category("Belnomex Modules")]
        [Description("The path to the module .swf file (e.g. PhotobookModule.swf) as found in the ECommerceBridge\\Modules directory")]
        [DisplayName("Module swf Path")]
        public string ModulePath
        {
            get
            {
                return _modulePath;
            }

            set
            {
                _modulePath = value;
                AutoStart();
            }
        }

        private string _gatewayUrl;
        /// <summary>
        /// Gets or sets the URL to Gateway.aspx, e.g. http://localhost/ECommerceBridge/Gateway.aspx.
        /// </summary>
        /// 
        /// <value>The gateway URL.</value>
        ///
        [Category("Belnomex Modules")]
        [Description("The URL to Gateway.aspx, e.g. http://localhost/ECommerceBridge/Gateway.aspx")]
        [DisplayName("Gateway URL")]
        public string GatewayUrl
        {
            get
            {
                return _gatewayUrl;
            }

            set
            {
                _gatewayUrl = value;
                AutoStart();
            }
        }

        private string _flags;
        /// <summary>
        /// Gets or sets the flags.
        /// </summary>
        /// 
        /// <value>The flags.</value>
        ///
        [Category("Belnomex Modules")]
        [Description("")]
        [DisplayName("Flags")]
        public string Flags
        {
            get
            {
                return _flags;
            }

            set
            {
                // Flags, ProductId, ThemeUrl and Mode do not trigger a load. They are read only
                // when LoadModule builds FlashVars.
                _flags = value;
            }
        }

        private string _productId;
        /// <summary>
        /// Gets or sets the product id.
        /// </summary>
        /// 
        /// <value>The product id.</value>
        ///
        [Category("Belnomex Modules")]
        [Description("To skip the product selection step, enter a valid product ID")]
        [DisplayName("Product Id")]
        public string ProductId
        {
            get
            {
                return _productId;
            }

            set
            {
                _productId = value;
            }
        }

        private string _themeUrl;
        /// <summary>
        /// Gets or sets the theme URL.
        /// </summary>
        /// 
        /// <value>The theme URL.</value>
        ///
        [Category("Belnomex Modules")]
        [Description("To skip the theme selection step, enter a valid theme URL; ProductId must also be set")]
        [DisplayName("Theme Url")]
        public string ThemeUrl
        {
            get
            {
                return _themeUrl;
            }

            set
            {
                _themeUrl = value;
            }
        }

        private string _mode;
        /// <summary>
        /// Gets or sets the mode.
        /// </summary>
        /// 
        /// <value>The mode.</value>
        ///
        [Category("Belnomex Modules")]
        [Description("When ThemeUrl and ProductId are set, defines the startup mode (simple or full)")]
        [DisplayName("Theme Mode")]
        public string Mode
        {
            get
            {
                return _mode;
            }

            set
            {
                _mode = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the country.
        /// </summary>
        /// 
        /// <value>The country.</value>
        /// 
        public string Country { get; set; }
        
        /// <summary>
        /// Gets or sets the AppMode.
        /// </summary>
        /// 
        /// <value>The application mode.</value>
        /// 
        public string AppMode { get; set; }
        
        /// <summary>
        /// Gets or sets the culture.
        /// </summary>
        /// 
        /// <value>The culture.</value>
        /// 
        public string Culture { get; set; }

        /// <summary>
        /// Gets the flash vars.
        /// </summary>
        public string FlashVars { get; private set; }

        /// <summary>
        /// Calls the named method of the flash through IExternalInterface and decodes the result.
        /// </summary>
        /// 
        /// <param name="functionName">Name of the function.</param>
        /// <param name="arguments">The arguments.</param>
        /// 
        /// <returns>If not valid, null; if valid, the result of the call.</returns>
        /// 
        /// <exception cref="COMException">When an error occurs while calling IExternalInterface.</exception>
        /// 
        private object Call(string functionName, params object[] arguments)
        {
            // The argument count is formatted with the invariant culture so trace output does not
            // vary with the machine's locale.
            Trace.TraceInformation("ModuleControl Call({0}) argumentcount:{1}", functionName ?? "null", arguments == null ? "null args" : arguments.Count().ToString(System.Globalization.CultureInfo.InvariantCulture));

            // Outbound calls are dropped and return null before a load and after UnloadModule.
            // Callers see the same null as for a failed call.
            if (!_loaded)
            {
                Trace.TraceWarning("Cannot call function '{0}'; the module not loaded (anymore).", functionName);
                return null;
            }

            if (_toDispose)
            {
                Trace.TraceWarning("Cannot call function '{0}'; the module is being disposed.", functionName);
                return null;
            }

            string request;
            string result;
            object decodedResult;
            try
            {
                // Encode.
                request = ExternalInterfaceSerializer.EncodeInvoke(functionName, arguments);

                // Call.
                result = _flashPlayer.CallFunction(request);

                // Decode.
                decodedResult = ExternalInterfaceSerializer.DecodeResult(result);

                return decodedResult;
            }
            catch (COMException comException)
            {
                // Only COMException is caught. It is reported through ModuleControlError, and the
                // caller gets null. Exceptions from encoding or decoding propagate to the caller.
                OnModuleControlError(
                    string.Format(System.Globalization.CultureInfo.InvariantCulture, Resources.ModuleControlErrorMessageFormatForCall, functionName),
                    comException.Message);

                return null;
            }
        }

        /// <summary>
        /// Handles the FlashCall event of the flashPlayer control, dispatching the function calls.
        /// </summary>
        /// 
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="AxShockwaveFlashObjects._IShockwaveFlashEvents_FlashCallEvent"/> instance containing the event data.</param>
        /// 
        private void flashPlayer_FlashCall(object sender, AxShockwaveFlashObjects._IShockwaveFlashEvents_FlashCallEvent e)
        {
            // Counts FlashCall dispatches in progress. UnloadModule reads this count to decide
            // whether the player can be disposed at once. The decrement below runs even if
            // decoding, dispatch, encoding or SetReturnValue throws.
            FlashPlayer player = _flashPlayer;
            _inCall++;

            try
            {
                // Decode.
                ExternalInterfaceCall functionCall = ExternalInterfaceSerializer.DecodeInvoke(e.request);

                // Dispatch.
                var result = SelectFunction(functionCall);

                // Encode.
                var encodedResult = ExternalInterfaceSerializer.EncodeResult(result);

                // Return Encoded Result.
                player.SetReturnValue(encodedResult);
            }
            finally
            {
                _inCall--;

                // Delayed Dispose?
                if (_toDispose)
                {
                    // A handler called UnloadModule during this dispatch. Disposal was deferred
                    // because this method still needed the player for SetReturnValue. Clearing the
                    // flag first means only one disposal is posted. Posting the disposal to the UI
                    // thread lets this event handler return to the player before the player is torn
                    // down.
                    _toDispose = false;
                    _flashPlayer = null;
                    BeginInvoke(new MethodInvoker(player.Dispose));
                }
            }
        }

        /// <summary>
        /// Start the module if all props are set.
        /// </summary>
        /// 
        private void AutoStart()
        {
            if (_startAutomatically)
            {
                LoadModule();
            }
        }

        /// <summary>
        /// Launches the flash player and creates the module if all mandatory properties of the ModuleControl are set.
        /// </summary>
        /// 
        public void LoadModule()
        {
            // Loads at most once per unload. Nothing happens in the designer, while already
            // loaded, or until LauncherPath, ModulePath, GatewayUrl and Country are all non-empty.
            // Country's setter does not call AutoStart. It must therefore be set before the last
            // of StartAutomatically, LauncherPath, ModulePath and GatewayUrl, or LoadModule must
            // be called explicitly afterwards.
            if (
                !this.DesignMode
                && !_loaded
                && !string.IsNullOrEmpty(_launcherPath)
                && !string.IsNullOrEmpty(_modulePath)
                && !string.IsNullOrEmpty(_gatewayUrl)
                && !string.IsNullOrEmpty(Country)
                )
            {
                try
                {
                    // A fresh player is created for each load. UnloadModule disposes it, and a
                    // later load builds a new one.
                    if (_toDispose)
                    {
                        // The previous player still awaits disposal after a running dispatch; post
                        // it to the UI thread so it runs once that dispatch has returned.
                        _toDispose = false;
                        BeginInvoke(new MethodInvoker(_flashPlayer.Dispose));
                    }
                    _flashPlayer = new FlashPlayer();
                    _flashPlayer.BeginInit();

                    this.SuspendLayout();
                    _flashPlayer.Dock = DockStyle.Fill;
                    // Hooked before the movie loads, so calls Flash makes while starting up are
                    // already dispatched.
                    _flashPlayer.FlashCall += new _IShockwaveFlashEvents_FlashCallEventHandler(flashPlayer_FlashCall);
                    this.Controls.Add(_flashPlayer);
            
                    _flashPlayer.EndInit();
                    this.ResumeLayout(true);

                    // Building FlashVars

                    // BKGC
	                string bkgc = BackgroundColor.ToHtml();

                    // Gateway
	                string address = Uri.EscapeUriString(_gatewayUrl) + "%3fcountry=" + Country.ToUpperInvariant();
                    if (!String.IsNullOrEmpty(Culture))
                    {
                        address += "%26culture=" + Culture;
                    }
                    if (!String.IsNullOrEmpty(AppMode))
                    {
                        address += "%26appMode=" + AppMode;
                    }
                    
	                // FlashVars pairs are joined with '&'. Uri.EscapeUriString leaves reserved
	                // characters such as '&' and '=' unchanged, so none of these values may
	                // contain them, or they split into extra pairs.
	                string flashVars =
		                "gatewayUrl=" + address          // url
		                + "&moduleUrl=" + Uri.EscapeUriString(_modulePath);          // path to XXXModule.swf

	                if (!string.IsNullOrEmpty(_productId))
		                flashVars +=
			                "&productId=" + Uri.EscapeUriString(_productId);          // the product ID
	                if (!string.IsNullOrEmpty(_themeUrl))
		                flashVars +=
			                "&themeUrl=" + Uri.EscapeUriString(_themeUrl);            // the theme URL
	                if (!string.IsNullOrEmpty(_mode))
		                flashVars +=
			                "&mode=" + Uri.EscapeUriString(_mode);                    // the product edition mode (simple/full)

	                if (!string.IsNullOrEmpty(bkgc))
		                flashVars +=
			                "&bkgc=" + Uri.EscapeUriString(bkgc);                     // the background color of a blank Module screen (hidden by the theme css, though visible when resizing or loading)
	                if (!string.IsNullOrEmpty(_flags))
		                flashVars +=
			                "&flags=" + Uri.EscapeUriString(_flags);                       // any flags

                    
                    // Keeps the exact string handed to the player. Values set after this point
                    // (Flags, ProductId, ThemeUrl, Mode, Culture, AppMode, BackgroundColor) reach
                    // the module only after UnloadModule and a new LoadModule.
                    FlashVars = flashVars;

                    // The same colour string goes to the player background and to the bkgc
                    // FlashVar.
                    _flashPlayer.BGColor = bkgc;
                    _flashPlayer.FlashVars = flashVars;

                    // Layer 0 is the player's base level.
                    _flashPlayer.LoadMovie(0, _launcherPath);
                    // Set only after LoadMovie succeeds. If loading fails, _loaded stays false, so
                    // a later setter or LoadModule call tries again.
                    _loaded = true;
                }
                catch (COMException)
                {
                    // Detaches the half-built player so that a retry does not leave a second
                    // player in Controls.
                    this.Controls.Remove(_flashPlayer);
                    throw; // rethrow to preserve the stack trace
                }
            }
        }

        /// <summary>
        /// Unloads the module from memory; sets a flag to have it disposed if a call is on its way.
        /// </summary>
        /// 
        public void UnloadModule()
        {
            // Acts once per load. A second call, or a call made while a deferred disposal is
            // pending, does nothing.
            if (_loaded && !_toDispose)
            {
                // Cleared first so that Call refuses any further outbound calls from this point
                // on, including calls made by handlers that are still running.
                _loaded = false;
                // Delegate removal matches on target and method, so a new delegate instance
                // detaches the one added in LoadModule.
                _flashPlayer.FlashCall -= new _IShockwaveFlashEvents_FlashCallEventHandler(flashPlayer_FlashCall);

                // Return Encoded Result, just in case.
                var encodedResult = ExternalInterfaceSerializer.EncodeResult(true);
                // The FlashCall handler has just been detached, so this gives any call from Flash
                // that is in progress a true result.
                _flashPlayer.SetReturnValue(encodedResult);

                // Once removed from Controls, the player is no longer disposed with this control's
                // children. DisposeModule disposes it instead.
                this.Controls.Remove(_flashPlayer);

                // If a FlashCall dispatch is still running, it still needs the player to set its
                // return value. In that case disposal is handed to flashPlayer_FlashCall, which
                // starts it once the dispatch has returned its result.
                if (_inCall > 0)
                {
                    _toDispose = true;
                }
                else
                {
                    DisposeModule();
                }
            }
        }

        /// <summary>
        /// Disposes the flash module.
        /// </summary>
        /// 
        private void DisposeModule()
        {
            // Runs inline from UnloadModule. _loaded is already false by then, so Call returns
            // before it reaches the nulled field.
            _flashPlayer.Dispose();
            _flashPlayer = null;
        }

        private bool SelectFunction(ExternalInterfaceCall functionCall)
        {
            Trace.TraceInformation("ModuleControl SelectFunction({0})", functionCall.FunctionName ?? "NULL");

            // The bool returned here is encoded as the reply to Flash: true means the host handled
            // the request.
            switch (functionCall.FunctionName)
            {
                case "onInit":
                    {
                        // Arguments are read by position, in the order Flash passes them for each
                        // function.
                        string uid = functionCall.GetArgument<string>(0);
                        return OnModuleInit(uid);
                    }

                case "onGetPhotoNodes":
                    {
                        string uid = functionCall.GetArgument<string>(0);
                        string parentId = functionCall.GetArgument<string>(1);
                        return OnModuleGetPhotoNodes(uid, parentId);
                    }

                case "onGetPhotoItems":
                    {
                        string uid = functionCall.GetArgument<string>(0);
                        string fileNamesData = functionCall.GetArgument<string>(1);
                        return OnModuleGetPhotoItems(uid, fileNamesData);
                    }
                    
                case "onAddPhotosToSelection":
                    {
                        return OnModuleAddPhotosToSelection();
                    }

                case "onSelectPhotos":
                    {
                        return OnModuleSelectPhotos();
                    }

                case "onUploadPhotos":
                    {
                        return OnModuleUploadPhotos();
                    }

                case "onEditPhoto":
                    {
                        string filename = functionCall.GetArgument<string>(0);
                        string toolId = functionCall.GetArgument<string>(1);
                        return OnModuleEditPhoto(filename, toolId);
                    }

                case "onSave":
                    {
                        return OnModuleSave();
                    }

                case "onSaveComplete":
                    {
                        return OnModuleSaveComplete();
                    }

                case "onCreateLocalSaveDocumentComplete":
                    {
                        string xml = functionCall.GetArgument<string>(0);
                        // Read with GetBinaryArgument because the thumbnail arrives as binary
                        // data, unlike the string arguments.
                        byte[] thumbnail = functionCall.GetBinaryArgument(1);
                        return OnCreateLocalSaveDocumentComplete(xml, thumbnail);
                    }

                case "onCreateLocalRecoveryDocumentComplete":
                    {
                        string xml = functionCall.GetArgument<string>(0);
                        return OnCreateLocalRecoveryDocumentComplete(xml);
                    }

                case "onLoadImage":
                    {
                        string url = functionCall.GetArgument<string>(0);
                        return OnModuleLoadImage(url);
                    }

                case "onAddToCartComplete":
                    {
                        string result = functionCall.GetArgument<string>(0);
                        return OnModuleAddToCartComplete(result);
                    }

                case "onCloseComplete":
                    {
                        return OnModuleCloseComplete();
                    }

                case "onTrackEvent":
                    {
                        string moduleName = functionCall.GetArgument<string>(0);
                        string action = functionCall.GetArgument<string>(1);
                        string optionalLabel = functionCall.GetArgument<string>(2);
                        double? optionalValue = functionCall.GetArgument<double?>(3);
                        double? priority = functionCall.GetArgument<double?>(4);
                        OnModuleTrackEvent(moduleName, action, optionalLabel, optionalValue, priority);
                        // Tracking calls always answer false, whether or not a handler is
                        // attached.
                        return false;
                    }

                case "onTrackPageView":
                    {
                        string moduleName = functionCall.GetArgument<string>(0);
                        string pageName = functionCall.GetArgument<string>(1);
                        string productId = functionCall.GetArgument<string>(2);
                        string themeUrl = functionCall.GetArgument<string>(3);
                        OnModuleTrackPageView(moduleName, pageName, productId, themeUrl);
                        return false;
                    }

                case "onConnectivityStatusChange":
                    {
                        string status = functionCall.GetArgument<string>(0);
                        string message = functionCall.GetArgument<string>(1);
                        string details = functionCall.GetArgument<string>(2);
                        return OnModuleConnectivityStatusChange(status, message, details);
                    }

                case "onError":
                    {
                        string message = functionCall.GetArgument<string>(0);
                        string details = functionCall.GetArgument<string>(1);
                        return OnModuleError(message, details);
                    }

                default:
                    {
                        // An unknown function name is reported through ModuleControlError and
                        // answered with false.
                        OnModuleControlError(
                            string.Format(System.Globalization.CultureInfo.InvariantCulture, Resources.ModuleControlErrorMessageFormatForSelectFunction, functionCall.FunctionName),
                            null);
                        return false;
                    }
            }
        }

        /// <summary>
        /// Raises the <see cref="E:ModuleInit"/> event.
        /// </summary>
        /// 
        /// <param name="uid">The module UID.</param>
        /// 
        /// <returns>Returns <c>true</c> if handled, else <c>false</c>.</returns>
        /// 
        protected bool OnModuleInit(string uid)
        {
            if (ModuleInit != null)
            {
                // The handler may answer now or later through the callback, which sends
                // initCallback with the same uid. Only e.Handled decides the result, not whether a
                // handler is attached.
                ModuleInitEventArgs e = ModuleInitEventArgs.Create(uid, ModuleInitCallback);
                ModuleInit(this, e);
                return e.Handled;
            }

            return false;
        }

        private void ModuleInitCallback(
            string uid,
            Model.InitialParameters initialParameters)
        {
            // The parameters travel as a single JSON string argument.
            Call("initCallback", uid, Newtonsoft.Json.JsonConvert.SerializeObject(initialParameters));
        }

        /// <summary>
        /// Raises the <see cref="E:ModuleGetPhotoNodes"/> event.
        /// </summary>
        /// <param name="uid">The module UID.</param>
        /// <param name="parentId">Photo node parent album ID.</param>
        /// <returns>Returns <c>true</c> if handled, else <c>false</c>.</returns>
        /// 
        protected bool OnModuleGetPhotoNodes(string uid, string parentId)
        {
            if (ModuleGetPhotoNodes != null)
            {
                // Same pattern as OnModuleInit: the reply goes back through getPhotoNodesCallback
                // with the original uid, and e.Handled is the answer to Flash.
                ModuleGetPhotoNodesEventArgs e = ModuleGetPhotoNodesEventArgs.Create(uid, parentId, ModuleGetPhotoNodesCallback);
                ModuleGetPhotoNodes(this, e);
                return e.Handled;
            }

            return false;
        }

        private void ModuleGetPhotoNodesCallback(
            string uid,
            Model.IPhotoNode[] nodes)
        {
            Call("getPhotoNodesCallback", uid, Newtonsoft.Json.JsonConvert.SerializeObject(nodes));
        }

        /// <summary>
        /// Raises the <see cref="E:ModuleGetPhotoItems"/> event.
        /// </summary>
        /// <param name="uid">The module UID.</param>
        /// <param name="fileNamesData">List of photo filenames to get.</param>
        /// <returns>Returns <c>true</c> if handled, else <c>false</c>.</returns>
        /// 
        protected bool OnModuleGetPhotoItems(string uid, string fileNamesData)
        {
            if (ModuleGetPhotoItems != null)
            {
                // Deserialized only when a handler is attached. Example: ["a.jpg","b.jpg"] gives a
                // two-element array. Malformed JSON makes JsonConvert throw out of the FlashCall
                // dispatch.
                string[] fileNames = Newtonsoft.Json.JsonConvert.DeserializeObject<string[]>(fileNamesData);
                ModuleGetPhotoItemsEventArgs e = ModuleGetPhotoItemsEventArgs.Create(uid, fileNames, ModuleGetPhotoItemsCallback);
                ModuleGetPhotoItems(this, e);
                return e.Handled;
            }

            return false;
        }

        private void ModuleGetPhotoItemsCallback(
            string uid,
            Model.Photo[] photos)
        {
            Call("getPhotoItemsCallback", uid, Newtonsoft.Json.JsonConvert.SerializeObject(photos));
        }

        /// <summary>
        /// Raises the <see cref="E:ModuleAddPhotosToSelection"/> event.
        /// </summary>
        /// 
        /// <returns>Returns <c>true</c> if an handler took care of the event, <c>false</c> otherwise.</returns>
        /// 
        protected bool OnModuleAddPhotosToSelection()
        {
            if (ModuleAddPhotosToSelection != null)
            {
                // Unlike OnModuleInit, the methods of this form report true as soon as any handler
                // is attached. Nothing is read back from the event args.
                ModuleAddPhotosToSelection(this, ModuleAddPhotosToSelectionEventArgs.Create());
                return true;
            }

            return false;
        }

        /// <summary>
        /// Raises the <see cref="E:ModuleUploadPhotos"/> event.
        /// </summary>
        ///
        /// <returns>Returns <c>true</c> if an handler took care of the event, <c>false</c> otherwise.</returns>
        ///
        protected bool OnModuleUploadPhotos()
        {
            if (ModuleUploadPhotos != null)
            {
                ModuleUploadPhotos(this, ModuleUploadPhotosEventArgs.Create());
                return true;
            }

            return false;
        }

        /// <summary>
        /// Raises the <see cref="E:ModuleSelectPhotos"/> event.
        /// </summary>
        /// 
        /// <returns>Returns <c>true</c> if an handler took care of the event, <c>false</c> otherwise.</returns>
        /// 
        protected bool OnModuleSelectPhotos()
        {
            if (ModuleSelectPhotos != null)
            {
                ModuleSelectPhotos(this, ModuleSelectPhotosEventArgs.Create());
                return true;
            }

            return false;
        }

        /// <summary>
        /// Raises the <see cref="E:ModuleEditPhoto"/> event.
        /// </summary>
        ///
        /// <param name="filename">The filename.</param>
        /// <param name="toolId">The tool identifier.</param>
        /// <returns>Returns <c>true</c> if an handler took care of the event, <c>false</c> otherwise.</returns>
        ///
        protected bool OnModuleEditPhoto(string filename, string toolId)
        {
            if (ModuleEditPhoto != null)
            {
                ModuleEditPhoto(this, ModuleEditPhotoEventArgs.Create(filename, toolId));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Raises the <see cref="E:ModuleSave"/> event.
        /// </summary>
        /// 
        /// <returns>Returns <c>true</c> if an handler took care of the event, <c>false</c> otherwise.</returns>
        /// 
        protected bool OnModuleSave()
        {
            if (ModuleSave != null)
            {
                ModuleSave(this, ModuleSaveEventArgs.Create());
                return true;
            }

            return false;
        }

        /// <summary>
        /// Raises the <see cref="E:ModuleSaveComplete"/> event.
        /// </summary>
        /// 
        /// <returns>Returns <c>true</c> if an handler took care of the event, <c>false</c> otherwise.</returns>
        /// 
        protected bool OnModuleSaveComplete()
        {
            if (ModuleSaveComplete != null)
            {
                ModuleSaveComplete(this, ModuleSaveCompleteEventArgs.Create());
                return true;
            }

            return false;
        }

        /// <summary>
        /// Raises the <see cref="E:ModuleCreateLocalSaveDocumentComplete"/> event.
        /// </summary>
        /// 
        /// <param name="xml">The save XML.</param>
        /// <param name="thumbnail">The PNG image data.</param>
        /// 
        /// <returns>Returns <c>true</c> if an handler took care of the event, <c>false</c> otherwise.</returns>
        /// 
        protected bool OnCreateLocalSaveDocumentComplete(string xml, byte[] thumbnail)
        {
            if (ModuleCreateLocalSaveDocumentComplete != null)
            {
                ModuleCreateLocalSaveDocumentComplete(this, ModuleCreateLocalSaveDocumentCompleteEventArgs.Create(xml, thumbnail));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Raises the <see cref="E:ModuleCreateLocalRecoveryDocumentComplete"/> event.
        /// </summary>
        /// 
        /// <param name="xml">The recovery XML.</param>
        ///
        /// <returns>Returns <c>true</c> if an handler took care of the event, <c>false</c> otherwise.</returns>
        ///
        protected bool OnCreateLocalRecoveryDocumentComplete(string xml)
        {
            if (ModuleCreateLocalRecoveryDocumentComplete != null)
            {
                ModuleCreateLocalRecoveryDocumentComplete(this, ModuleCreateLocalRecoveryDocumentCompleteEventArgs.Create(xml));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Raises the <see cref="E:ModuleLoadImage"/> event.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <returns>Returns <c>true</c> if an handler took care of the event, <c>false</c> otherwise.</returns>
        protected bool OnModuleLoadImage(string url)
        {
            if (ModuleLoadImage != null)
            {
                // The handler reports the outcome through LoadImageComplete or LoadImageError,
                // passing back the url it was given.
                ModuleLoadImage(
                    this,
                    ModuleLoadImageEventArgs.Create(url, LoadImageComplete, LoadImageError));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Raises the <see cref="E:ModuleAddToCartComplete"/> event.
        /// </summary>
        /// 
        /// <param name="result">The continue string.</param>
        ///
        /// <returns>Returns <c>true</c> if an handler took care of the event, <c>false</c> otherwise.</returns>
        ///
        protected bool OnModuleAddToCartComplete(string result)
        {
            if (ModuleAddToCartComplete != null)
            {
                ModuleAddToCartComplete(
                    this,
                    ModuleAddToCartCompleteEventArgs.Create(result));
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Raises the <see cref="E:ModuleCloseComplete"/> event.
        /// </summary>
        /// 
        /// <returns>Returns <c>true</c> if an handler took care of the event, <c>false</c> otherwise.</returns>
        ///
        protected bool OnModuleCloseComplete()
        {
            if (ModuleCloseComplete != null)
            {
                ModuleCloseComplete(
                    this,
                    ModuleCloseCompleteEventArgs.Create());
                return true;
            }

            return false;
        }

        /// <summary>
        /// Raises the <see cref="E:ModuleTrackEvent"/> event.
        /// </summary>
        /// 
        /// <param name="moduleName">Name of the module.</param>
        /// <param name="action">The action.</param>
        /// <param name="optionalLabel">The optional label.</param>
        /// <param name="optionalValue">The optional value.</param>
        /// <param name="priority">The priority.</param>
        protected void OnModuleTrackEvent(
            string moduleName,
            string action,
            string optionalLabel,
            double? optionalValue,
            double? priority)
        {
            if (ModuleTrackEvent != null)
            {
                ModuleTrackEvent(
                    this,
                    ModuleTrackEventEventArgs.Create(
                        moduleName,
                        action,
                        optionalLabel,
                        optionalValue,
                        priority));
            }
        }

        /// <summary>
        /// Raises the <see cref="E:ModuleTrackPageView"/> event.
        /// </summary>
        /// 
        /// <param name="moduleName">Name of the module.</param>
        /// <param name="pageName">Name of the page.</param>
        /// <param name="productId">The product id.</param>
        /// <param name="themeUrl">The theme URL.</param>
        protected void OnModuleTrackPageView(
            string moduleName,
            string pageName,
            string productId,
            string themeUrl)
        {
            if (ModuleTrackPageView != null)
            {
                ModuleTrackPageView(
                    this,
                    ModuleTrackPageViewEventArgs.Create(
                        moduleName,
                        pageName,
                        productId,
                        themeUrl));
            }
        }

        /// <summary>
        /// Raises the <see cref="E:ModuleError"/> event.
        /// </summary>
        /// 
        /// <param name="message">The error message.</param>
        /// <param name="details">The details.</param>
        ///
        /// <returns>Returns <c>true</c> if an handler took care of the event, <c>false</c> otherwise.</returns>
        ///
        protected bool OnModuleError(string message, string details)
        {
            if (ModuleError != null)
            {
                ModuleError(
                    this,
                    ModuleErrorEventArgs.Create(message, details));

                return true;
            }

            return false;
        }

        /// <summary>
        /// Raises the <see cref="E:ModuleConnectivityStatusChange"/> event.
        /// </summary>
        /// 
        /// <param name="status">The status.</param>
        /// <param name="message">The message.</param>
        /// <param name="details">The details.</param>
        /// 
        /// <returns>Returns <c>true</c> if an handler took care of the event, <c>false</c> otherwise.</returns>
        /// 
        protected bool OnModuleConnectivityStatusChange(string status, string message, string details)
        {
            if (ModuleConnectivityStatusChange != null)
            {
                ModuleConnectivityStatusChangeEventArgs e = ModuleConnectivityStatusChangeEventArgs.Create(
                    status,
                    message,
                    details);
                // Create can return null. In that case no handler runs, the status is reported
                // through ModuleControlError, and Flash gets false.
                if (e != null)
                {
                    ModuleConnectivityStatusChange(this, e);
                    return true;
                }

                OnModuleControlError(
                    string.Format(System.Globalization.CultureInfo.InvariantCulture, Resources.ModuleControlErrorMessageFormatForOnModuleConnectivityStatusChange, status),
                    null);
            }

            return false;
        }

        /// <summary>
        /// Raises the <see cref="E:ModuleControlError"/> event.
        /// </summary>
        /// 
        /// <param name="message">The message.</param>
        /// <param name="details">The details.</param>
        /// 
        protected void OnModuleControlError(string message, string details)
        {
            // With no handler attached, the error is dropped. Errors arrive here from Call's
            // COMException path, from unknown function names and from rejected connectivity
            // statuses.
            if (ModuleControlError != null)
            {
                ModuleControlError(this, ModuleControlErrorEventArgs.Create(message, details));
            }
        }

        /// <summary>
        /// Shows a message in the module toolbar with a button.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="buttonLabel">The button label.</param>
        /// <exception cref="COMException">When an error occurs while calling IExternalInterface.</exception>
        ///
        public void ShowMessage(string message, string buttonLabel)
        {
            // Like every outbound call, this does nothing while no module is loaded. A
            // COMException is reported through ModuleControlError.
            Call("showMessage", message, buttonLabel);
        }

        /// <summary>
        /// Locks the module UI to edit photos.
        /// </summary>
        /// 
        /// <exception cref="COMException">When an error occurs while calling IExternalInterface.</exception>
        ///
        public void LockModule()
        {
            Call("lockModule");
        }

        /// <summary>
        /// Locks the module UI to edit photos and sets a message.
        /// </summary>
        /// 
        /// <param name="message">The message.</param>
        /// 
        /// <exception cref="COMException">When an error occurs while calling IExternalInterface.</exception>
        /// 
        public void LockModule(string message)
        {
            // Same Flash function as the parameterless overload, with the message as its single
            // argument.
            Call("lockModule", message);
        }

        /// <summary>
        /// Unlocks the module UI to edit photos.
        /// </summary>
        /// 
        /// <exception cref="COMException">When an error occurs while calling IExternalInterface.</exception>
        /// 
        public void UnlockModule()
        {
            Call("unlockModule");
        }

        /// <summary>
        /// Adds the photos to selection.
        /// </summary>
        /// <param name="photos">The photos.</param>
        /// 
        /// <exception cref="COMException">When an error occurs while calling IExternalInterface.</exception>
        /// 
        public void AddPhotosToSelection(Model.Photo[] photos)
        {
            // The photos go over as one JSON string argument.
            Call("addPhotosToSelection", Newtonsoft.Json.JsonConvert.SerializeObject(photos));
        }

        /// <summary>
        /// Reloads the albums.
        /// </summary>
        /// 
        /// <exception cref="COMException">When an error occurs while calling IExternalInterface.</exception>
        /// 
        public void ReloadAlbums()
        {
            Call("reloadAlbums");
        }

        /// <summary>
        /// Updates the photo.
        /// </summary>
        /// 
        /// <param name="photo">The photo to update in the selection.</param>
        /// 
        /// <exception cref="COMException">When an error occurs while calling IExternalInterface.</exception>
        /// 
        public void UpdatePhoto(Model.Photo photo)
        {
            // Passes an explicit null so updatePhoto always receives two arguments, as in the
            // overload with previousFilename.
            Call("updatePhoto", Newtonsoft.Json.JsonConvert.SerializeObject(photo), null);
        }

        /// <summary>
        /// Updates the photo.
        /// </summary>
        /// 
        /// <param name="photo">The photo to update in the selection.</param>
        /// <param name="previousFilename">Previous filename.</param>
        /// 
        /// <exception cref="COMException">When an error occurs while calling IExternalInterface.</exception>
        /// 
        public void UpdatePhoto(Model.Photo photo, string previousFilename)
        {
            Call("updatePhoto", Newtonsoft.Json.JsonConvert.SerializeObject(photo), previousFilename);
        }

        /// <summary>
        /// Removes a photo with the specified filename from the selection list.
        /// </summary>
        /// 
        /// <param name="filename">The filename of the photo record to remove.</param>
        /// 
        /// <exception cref="COMException">When an error occurs while calling IExternalInterface.</exception>
        /// 
        public void RemovePhoto(string filename)
        {
            Call("removePhoto", filename);
        }

        /// <summary>
        /// Creates a local save document and broadcasts it on ModuleCreateLocalSaveDocumentComplete when ready, along with a PNG preview.
        /// </summary>
        /// 
        /// <exception cref="COMException">When an error occurs while calling IExternalInterface.</exception>
        ///
        public void CreateLocalSaveDocument()
        {
            Call("createLocalSaveDocument");
        }

        /// <summary>
        /// Creates a local recovery document and broadcasts it on ModuleCreateLocalRecoveryDocumentComplete when ready.
        /// </summary>
        /// 
        /// <exception cref="COMException">When an error occurs while calling IExternalInterface.</exception>
        ///
        public void CreateLocalRecoveryDocument()
        {
            Call("createLocalRecoveryDocument");
        }

        /// <summary>
        /// Gets the photo selection filenames.
        /// </summary>
        /// 
        /// <returns>The requested list.</returns>
        /// 
        /// <exception cref="COMException">When an error occurs while calling IExternalInterface.</exception>
        /// 
        public string[] GetPhotoSelectionFilenames()
        {
            object result = Call("getPhotoSelectionFilenames");
            // Call yields an ArrayList for a list result, or null when the call did not go
            // through, and that null is passed on. A result of any other type fails the cast. A
            // non-string element makes ToArray throw InvalidCastException.
            var filenames = (System.Collections.ArrayList)result;
            return filenames == null ? null : (string[])filenames.ToArray(typeof(string));
        }

        /// <summary>
        /// Gets the root album photo filenames.
        /// </summary>
        /// 
        /// <returns>The requested list.</returns>
        /// 
        /// <exception cref="COMException">When an error occurs while calling IExternalInterface.</exception>
        /// 
        public string[] GetRootAlbumPhotoFilenames()
        {
            object result = Call("getRootAlbumPhotoFilenames");
            var filenames = (System.Collections.ArrayList)result;
            return filenames == null ? null : (string[])filenames.ToArray(typeof(string));
        }

        /// <summary>
        /// Notifies the module that an image was successfully loaded (url is the initial url given by onLoadImage).
        /// </summary>
        ///
        /// <param name="url">The URL.</param>
        /// <param name="newUrl">The new URL.</param>
        /// 
        /// <exception cref="COMException">When an error occurs while calling IExternalInterface.</exception>
        /// 
        public void LoadImageComplete(string url, string newUrl)
        {
            Call("loadImageComplete", url, newUrl);
        }

        /// <summary>
        /// Notifies the module that an image failed to load.
        /// </summary>
        ///
        /// <param name="url">The URL.</param>
        /// <param name="errorMessage">The error message.</param>
        /// 
        /// <exception cref="COMException">When an error occurs while calling IExternalInterface.</exception>
        /// 
        public void LoadImageError(string url, string errorMessage)
        {
            Call("loadImageError", url, errorMessage);
        }

        /// <summary>
        /// Notifies the module that a connectivity retry has succeeded.
        /// </summary>
        /// 
        /// <exception cref="COMException">When an error occurs while calling IExternalInterface.</exception>
        /// 
        public void ConnectivityRetry()
        {
            Call("connectivityRetry");
        }
    }
}
