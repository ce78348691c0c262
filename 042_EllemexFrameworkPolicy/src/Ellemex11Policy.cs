/*
 * Ties an application's lifetime to a license service and to Solution Explorer's install records.
 * Initialize loads the license, reads its name, branding and flavour values, confirms the app is
 * installed, and hooks Startup and Exit on the current EllemexApplication. At startup the
 * license's OnAppStart decides whether the app may run. Values are then reread, a shared
 * ResourceDictionary is filled, optional registration and usage statistics run, and window
 * show/close and culture changes are forwarded to the license. Mutable state is guarded by locking
 * the private usage object, and Uninitialize must run before finalization, since the finalizer
 * throws while a license is still held.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Ellemex.Framework.Toolkit;
using Ellemex.Framework.Wpf;
using Ellemex.Framework.Policy.Brivarel;
using Ellemex.License;
using SolutionExplorerCLI;
using MITETORProductRegistrationLib;
using MITETORUsageStatisticsLib;

namespace Ellemex.Framework.Policy
{
	public class Ellemex11Policy : IApplicationPolicy
	{
		/// <summary>
		/// Options read at two points: EnableOldGenerationProducts in Initialize before the license
		/// check, and the other two in StartupHandler. By default registration and statistics are
		/// on and old-generation products are off.
		/// </summary>
		public class Parameters
		{
			public bool UseProductRegistration = true;
			public bool UseUsageStatistics = true;
			public bool EnableOldGenerationProducts = false;
		}

		IApplicationLicense applicationLicense;
		IEllemexApplication ellemexApplication;
		EllemexApplicationId applicationId;
		string productLine;
		string appName;
		string appFullName;
		string productName;
		string appVersion;
		Branding branding;
		ApplicationFlavour flavour;
		SolutionExplorer sExplorer;
		ApplicationInstallationInfo appInstInfo;
		CultureInfoHelper cultureInfoHelper;
		ComAutoPtr<INOSMarketingCollectApplicationInfo> usageCollector;
		Ellemex.Framework.Policy.Brivarel.HelpLauncher helpLauncher;
		/// <summary>
		/// Set only after both the license and Solution Explorer steps succeed, and never reset. A
		/// second Initialize therefore throws even after Uninitialize, and the finalizer relies on
		/// applicationLicense being nulled instead.
		/// </summary>
		bool isInitialized;
		/// <summary>
		/// Lock object for all state shared between Initialize, Uninitialize and the license
		/// queries. It is created in the constructor, so every lock sees a non-null object.
		/// </summary>
		Object usage;
		Parameters parameters;

		/// <summary>
		/// Starts with an empty handler so ReadLicenseValues can raise it without a null check. It
		/// fires at most once per read, and only when some license value differs from the stored
		/// one.
		/// </summary>
		public event EventHandler Changed = (d, e) => { return; };
		
		public Ellemex11Policy(EllemexApplicationId eAppID) : this(eAppID, new Parameters()) {}
		
		public Ellemex11Policy(EllemexApplicationId eAppID, Parameters parameters)
		{
			applicationId = eAppID;
			usage = new Object();
			// One dictionary instance is created here and handed to LicenseGlobalDictionaryHook.
			// FillGlobalResources clears and refills this same instance rather than replacing it,
			// so the hook keeps seeing current values.
			GlobalDictionary = new ResourceDictionary();
			LicenseGlobalDictionaryHook.Dictionary = GlobalDictionary;
			this.parameters = parameters;
		}

		~Ellemex11Policy()
		{
			if(isInitialized && applicationLicense != null)
				throw new FrameworkException("License Uninitialize() not called");
		}

		public bool Initialize()
		{
			lock(usage)
				{
					if(isInitialized)
						throw new FrameworkException("Double license initialization");

					try
					{
						// process pre-license parameters
						Global.EnableOldGenProducts(parameters.EnableOldGenerationProducts);
						
						applicationLicense = Global.CheckAndInitLicense(applicationId);
						if(applicationLicense != null)
							ellemexApplication = new CEllemexApplicationAdapter();
					}
					catch(Exception e)
					{
						// On any failure, whatever was created so far is disposed and nulled
						// before the exception is wrapped. A throw from the adapter constructor
						// thus still releases the license.
						if(applicationLicense != null)
						{
							applicationLicense.Dispose();
							applicationLicense = null;
						}
						if(ellemexApplication != null)
						{
							ellemexApplication.Dispose();
							ellemexApplication = null;
						}
						throw new FrameworkException("License initialization failed", e);
					}
					
					// A null license without an exception is also treated as failure; in that case
					// no application adapter was created.
					if(applicationLicense == null)
						throw new FrameworkException("License initialization failed: CheckAndInitLicense returned null");
					
					// The fields start out null, so on this first read any non-null name counts as
					// a change and Changed fires.
					ReadLicenseValues();
					
					// solution explorer initialization
					try {
						SolutionExplorer sE = SEFactory.CreateSolutionExplorerInstance((int)applicationId);
						if(sE == null)
							throw new FrameworkException("Creating solution explorer failed");
						
						// For an app that is not installed, the installed IDs are logged
						// comma-joined (for example "3,7,12"), or a placeholder if Solution
						// Explorer returns null.
						if(!sE.IsInstalledApp((int)applicationId))
						{
							int[] AppIDs = sE.EnumerateInstalledAppIDs();
							string AppIDsStr = AppIDs != null
								? string.Join(",", Array.ConvertAll(AppIDs, Convert.ToString))
								: "<cannot get list from SE>";
							Logger.ErrorFormat(
								"Current app ID {0} is not installed according to SE, installed are: {1}", 
								(int)applicationId, AppIDsStr);
							throw new FrameworkException("Application with ID `" + (int)applicationId + "' is declared not installed by Solution Explorer");
						}
						
						sExplorer = sE;
						appInstInfo = sExplorer[(int)applicationId];
						productLine = appInstInfo.AppProductLine;
						appVersion = appInstInfo.AppVersion;
						
						// The predicate calls IsLanguageAllowed, which takes the usage lock again;
						// Monitor locks are reentrant on the same thread.
						cultureInfoHelper = new CultureInfoHelper(appInstInfo.GetAppInstalledLanguages(),
						                                          c => IsLanguageAllowed(c));
					}
					catch(SEGenericException e)
					{
						// Only SEGenericException clears these fields and is wrapped. Other
						// exceptions, including the FrameworkExceptions thrown above, propagate
						// unchanged.
						productLine = "";
						appVersion = "";
						throw new FrameworkException("Solution Explorer initialization failed", e);
					}

					isInitialized = true;
					
					// The help launcher needs a non-null app name. If the license gave none here,
					// StartupHandler tries again after rereading the values.
					if(appName != null)
						helpLauncher = new Ellemex.Framework.Policy.Brivarel.HelpLauncher(applicationId, appName,
						                                                             cultureInfoHelper, sExplorer);
					
					// Startup and Exit are hooked only when an EllemexApplication already exists;
					// without one, neither handler ever runs and the license start and exit calls
					// are skipped.
					EllemexApplication w = EllemexApplication.Current;
					if(w != null)
					{
						w.Startup += StartupHandler;
						w.Exit += ExitHandler;
					}
				}
			
			return true;
		}

		/// <summary>
		/// Copies names, branding and flavour from the license. Branding and subbrand IDs go
		/// through the static maps; an unknown ID logs an error and falls back to Branding.Default
		/// or ApplicationFlavour.Standard. A single changed flag is accumulated, so Changed is
		/// raised once even if several values differ.
		/// </summary>
		void ReadLicenseValues()
		{
			bool changed = false;
			
			AssignWithCheck(ref appFullName, applicationLicense.GetApplicationName(), ref changed);
			AssignWithCheck(
				ref appName, applicationLicense.GetApplicationNameEx(GetApplicationNameEx_Flag.NAMEEX_NONE),
				ref changed);
			AssignWithCheck(ref productName, applicationLicense.GetProductName(), ref changed);
			
			EnumBrandingId brandingId;
			EnumSubBrandId subBrandingId;
			applicationLicense.GetBranding(out brandingId, out subBrandingId);
			
			bool brandingKnown = brandingMap.ContainsKey(brandingId);
			if(!brandingKnown)
				Logger.ErrorFormat("Unknown branding `{0}', using default", brandingId);
			
			AssignWithCheck(
				ref branding, 
				brandingKnown ? brandingMap[brandingId] : Branding.Default,
				ref changed);
			
			bool flavourKnown = flavourMap.ContainsKey(subBrandingId);
			if(!flavourKnown)
				Logger.ErrorFormat("Unknown subbranding `{0}', using default application flavour", subBrandingId);
			
			AssignWithCheck(
				ref flavour, 
				flavourKnown ? flavourMap[subBrandingId] : ApplicationFlavour.Standard,
				ref changed);
			
			if(changed)
				Changed(this, new EventArgs());
		}
		
		/// <summary>
		/// Null-safe inequality test: a null source against a non-null target is a change, null
		/// against null is not, and otherwise the source's Equals decides. It only ever sets result
		/// to true, so one flag can span many calls.
		/// </summary>
		void AssignWithCheck<T>(ref T AssignTarget, T AssignSource, ref bool result)
		{
			if(AssignSource == null ? AssignTarget != null : !AssignSource.Equals(AssignTarget))
			{
				result = true;
				AssignTarget = AssignSource;
			}
		}

		/// <summary>
		/// Unhooks Startup and Exit first so neither handler runs on disposed objects. It then
		/// disposes the usage collector, drops the Solution Explorer references, and disposes the
		/// adapter before the license. If Initialize never succeeded, ellemexApplication is null
		/// and the resulting exception is wrapped as "License uninitialization failed".
		/// </summary>
		public bool Uninitialize()
		{
			lock(usage)
				{
					EllemexApplication w = EllemexApplication.Current;
					if(w != null)
					{
						w.Exit -= ExitHandler;
						w.Startup -= StartupHandler;
					}
					
					try
					{
						if(usageCollector != null)
							usageCollector.Dispose();
						usageCollector = null;
						
						appInstInfo = null;
						sExplorer = null;
						
						ellemexApplication.Dispose();
						ellemexApplication = null;
						applicationLicense.Dispose();
						applicationLicense = null;
					}
					catch(Exception e)
					{
						throw new FrameworkException("License uninitialization failed", e);
					}
				}
			
			return true;
		}

		/// <summary>
		/// Snapshots ellemexApplication under the lock, then runs the callback outside it, so
		/// license calls do not hold usage. FrameworkExceptions pass through unchanged; any other
		/// exception is wrapped.
		/// </summary>
		void WithLocalEllemexApplication(Action<IEllemexApplication> Do)
		{
			IEllemexApplication localEllemexApplication;
			lock(usage)
				localEllemexApplication = ellemexApplication;
			if(localEllemexApplication == null)
				throw new FrameworkException("License destroyed prematurely");
			
			try
			{
				Do(localEllemexApplication);
			}
			catch(Exception e)
			{
				if(e is FrameworkException)
					throw; // transparently pass the framework's
				
				throw new FrameworkException("Unexpected license exception occurred", e);
			}
		}
		
		/// <summary>
		/// Only APPSTART_NORMAL lets startup continue. No license raises ImmediateExitException;
		/// language refusal or an unknown status raises FrameworkException. The rest of the method
		/// runs only after a normal start: reread values, create a help launcher if still missing,
		/// fill resources, run the optional features, and subscribe to culture and window events.
		/// </summary>
		void StartupHandler(object sender, StartupEventArgs args)
		{
			EllemexApplication ellemexApp = EllemexApplication.Current;
			if(ellemexApp == null)
			{
				Logger.Error("Cannot obtain instance of EllemexApplication");
				return;
			}
			
			CultureInfo ci = ellemexApp.UICulture;
			
			WithLocalEllemexApplication(localEllemexApplication =>
				{
					OnAppStart_Status r;
					try
					{
						// ArgumentOutOfRangeException from the license is read as an unsupported
						// UI culture; FatalErrorException turns into an immediate exit.
						r = localEllemexApplication.OnAppStart(applicationId,
						                                    EllemexApplicationFlags.APP_FLAGS_NONE,
						                                    LicenseInitFlags.LICINIT_NONE,
						                                    new IntPtr(0), ci);
					}
					catch(ArgumentOutOfRangeException e)
					{
						Logger.Error("Application's language is not supported by license", e);
						throw new FrameworkException("Application's language is not supported", e);
					}
					catch(FatalErrorException e)
					{
						Logger.Error("Unexpected error in license communication", e);
						throw new ImmediateExitException("Unexpected error in license communication", e);
					}
					
					switch(r)
					{
					case OnAppStart_Status.APPSTART_NO_LICENSE:
						throw new ImmediateExitException("License doesn't allow application to start");
					
					case OnAppStart_Status.APPSTART_LANGUAGE_NOT_ALLOWED:
						Logger.Warn("License doesn't allow the language", ci);
						Logger.Error("This cannot happen (switched off in the license)");
						throw new FrameworkException("Unsupported license response");
					
					case OnAppStart_Status.APPSTART_NORMAL:
						return;
					
					default:
						throw new FrameworkException("Unknown license response");
					}
				}
			);
			
			// now something could have changed in the license, so reread the values
			ReadLicenseValues();
			
			if(appName != null && helpLauncher == null)
				helpLauncher = new Ellemex.Framework.Policy.Brivarel.HelpLauncher(applicationId, appName,
				                                                             cultureInfoHelper, sExplorer);
			
			// Uses the UI culture captured before OnAppStart, not one reread afterwards.
			FillGlobalResources(ci);
			
			if(parameters.UseProductRegistration)
				LoadProductRegistration();
			if(parameters.UseUsageStatistics)
				InitUsageStatistics();
			
			// These three subscriptions are removed again in ExitHandler.
			ellemexApp.UICultureChanged += LanguageChanged;
			ellemexApp.FirstWindowShow += FirstWindowShowHandler;
			ellemexApp.LastWindowClose += LastWindowCloseHandler;
		}
		
		/// <summary>
		/// Creates a registration COM object and shows its dialog only when the object says it
		/// should, passing a handle whose fields are all zeroed. COM failures are logged and
		/// swallowed, so startup goes on.
		/// </summary>
		void LoadProductRegistration()
		{
			MITETORProductRegistrationLib._RemotableHandle hLicenseWindow = new MITETORProductRegistrationLib._RemotableHandle();
			
			try
			{
				using(
					var pRegistration = new ComAutoPtr<INOSMarketingRegistration>(
						new MITETORMarketingRegistration()))
				{
					if(pRegistration.Pointer.ShouldDialogBeShown())
					{
						hLicenseWindow.fContext = 0;
						hLicenseWindow.u.hInproc = 0;
						hLicenseWindow.u.hRemote = 0;
						
						pRegistration.Pointer.ShowDialog(ref hLicenseWindow);
					}
				}
			}
			catch(COMException ex)
			{
				Logger.Error("Product registration communication failed", ex);
			}
		}
		
		/// <summary>
		/// On a COM failure a partly created collector is disposed and nulled, so ExitHandler later
		/// skips DoneUsageStatistics.
		/// </summary>
		void InitUsageStatistics()
		{
			try
			{
				usageCollector = new ComAutoPtr<INOSMarketingCollectApplicationInfo>(
					new MITETORMarketingCollectApplicationInfo());
				
				usageCollector.Pointer.ApplicationWasStarted((uint)applicationId);
			}
			catch(COMException ex)
			{
				Logger.Error("Usage collector communication failed", ex);
				if(usageCollector != null)
				{
					usageCollector.Dispose();
					usageCollector = null;
				}
			}
		}
		
		/// <summary>
		/// Expects a non-null usageCollector, which ExitHandler checks first. The finally block
		/// disposes and nulls the collector even when ApplicationWasClosed fails.
		/// </summary>
		void DoneUsageStatistics()
		{
			try
			{
				usageCollector.Pointer.ApplicationWasClosed((uint)applicationId);
			}
			catch(COMException ex)
			{
				Logger.Error("Usage collector communication failed", ex);
			}
			finally
			{
				if(usageCollector != null)
				{
					usageCollector.Dispose();
					usageCollector = null;
				}
			}
		}

		/// <summary>
		/// Passes the first window's native handle to OnShowMainWindow through NonBlocking.Invoke.
		/// result starts true and is set by the callback; a false answer ends the app with
		/// ImmediateExitException.
		/// </summary>
		void FirstWindowShowHandler(Object sender, FirstWindowShowEventArgs e)
		{
			Window firstWindow = e.FirstWindow;
			
			bool result = true;
			WithLocalEllemexApplication(localEllemexApplication =>
				{
				    WindowInteropHelper firstWindowInteropHelper = new WindowInteropHelper(firstWindow);
				    IntPtr hWindow = firstWindowInteropHelper.Handle;
				    result = NonBlocking.Invoke(() => localEllemexApplication.OnShowMainWindow(hWindow));
			    });
			
			if(!result)
				throw new ImmediateExitException("License doesn't allow application to continue");
		}
		
		/// <summary>
		/// Forwards the last window's handle to OnCloseMainWindow; the return value is not used.
		/// </summary>
		void LastWindowCloseHandler(Object sender, LastWindowCloseEventArgs e)
		{
			Window lastWindow = e.LastWindow;
			
			WithLocalEllemexApplication(localEllemexApplication =>
		    {
		     	WindowInteropHelper lastWindowInteropHelper = new WindowInteropHelper(lastWindow);
		     	IntPtr hWindow = lastWindowInteropHelper.Handle;
		     	NonBlocking.Invoke(() => localEllemexApplication.OnCloseMainWindow(hWindow));
		    }
			);
		}

		void LanguageChanged(Object sender, UICultureChangedEventArgs e)
		{
			// The cast requires the arguments to be OldNewCultureEventArgs, otherwise it throws
			// InvalidCastException. SetLanguage's result is discarded.
			SetLanguage(((OldNewCultureEventArgs)e).NewCulture);
		}

		/// <summary>
		/// Order on exit: close usage statistics, unsubscribe the handlers added in StartupHandler,
		/// then call OnAppExit. Startup and Exit themselves are only unhooked in Uninitialize.
		/// </summary>
		void ExitHandler(object sender, ExitEventArgs args)
		{
			if(usageCollector != null)
				DoneUsageStatistics();

			EllemexApplication ellemexApp = EllemexApplication.Current;
			if(ellemexApp != null)
			{
				ellemexApp.LastWindowClose -= LastWindowCloseHandler;
				ellemexApp.FirstWindowShow -= FirstWindowShowHandler;
				ellemexApp.UICultureChanged -= LanguageChanged;
			}

			WithLocalEllemexApplication(localEllemexApplication =>
				{
					localEllemexApplication.OnAppExit();
				}
			);
		}

		public ResourceDictionary GlobalDictionary { get; private set; }

		/// <summary>
		/// Each getter used here calls CheckLicenseCreated, so filling before Initialize throws.
		/// The company strings are fetched through GetCompanyRelatedData, which takes only a string
		/// ID, so the culture passed in does not reach that lookup.
		/// </summary>
		void FillGlobalResources(CultureInfo ci)
		{
			ResourceDictionary dict = GlobalDictionary;
			
			dict.Clear();
			dict.Add("Ellemex.Global.ApplicationId", GetApplicationId() );
			dict.Add("Ellemex.Global.ProductLine", GetProductLine() );
			dict.Add("Ellemex.Global.Generation", GetGeneration() );
			dict.Add("Ellemex.Global.Version", GetApplicationVersion() );
			dict.Add("Ellemex.Global.ProductName", GetProductName() );
			dict.Add("Ellemex.Global.ApplicationName", GetApplicationName() );
			
			dict.Add("Ellemex.Global.Copyright", GetCopyright(ci));
			dict.Add("Ellemex.Global.CompanyAddress", GetCompanyAddress (ci));
			dict.Add("Ellemex.Global.ApplicationDefinition", GetTrademarkDisclaimer(ci));
		}

		public string GetApplicationId()
		{
			lock(usage)
				{
					CheckLicenseCreated();
					// Formatted with the invariant culture, so an ID of 42 always becomes "42"
					// whatever the current locale.
					return ((int)applicationId).ToString(CultureInfo.InvariantCulture);
				}
		}
	
		public string GetProductLine()
		{
			lock(usage)
				{
					CheckLicenseCreated();
					return productLine;
				}
		}
		
		public string GetGeneration()
		{
			lock(usage)
				{
					CheckLicenseCreated();
					// Fixed value, independent of the license and the application ID.
					return "11";
				}
		}

		public string GetApplicationVersion()
		{
			lock(usage)
				{
					CheckLicenseCreated();
					return appVersion;
				}
		}

		// read at initialization
		public string GetProductName()
		{
			// Unlike the locked getters above, this has no lock or initialization check and
			// returns null before the license was read.
			return productName;
		}

		public string GetApplicationName()
		{
			// Returns the license's GetApplicationName value; appName, from GetApplicationNameEx,
			// is used only for the help launcher.
			return appFullName;
		}
		
		public Branding GetBranding()
		{
			return branding;
		}
		
		public ApplicationFlavour GetFlavour()
		{
			return flavour;
		}
		
		public string GetCopyright(CultureInfo ci)
		{
			return GetCompanyRelatedData(EllemexCompanyStringID.NSI_COPYRIGHT);
		}

		public string GetCompanyAddress(CultureInfo ci)
		{
			return GetCompanyRelatedData(EllemexCompanyStringID.NSI_ADDRESS);
		}

		public string GetTrademarkDisclaimer(CultureInfo ci)
		{
			return GetCompanyRelatedData(EllemexCompanyStringID.NSI_TRADEMARK_DISCLAIMER);
		}

		/// <summary>
		/// Creates a new company-data adapter on every call.
		/// </summary>
		string GetCompanyRelatedData(EllemexCompanyStringID id)
		{
			Ellemex.License.ICompanyData cDat = new Ellemex.License.CCompanyDataAdapter();
			return cDat.GetCompanyRelatedString(id);
		}
		
		
		/// <summary>
		/// Any failure yields null. linkString is kept outside the inner try so the log shows the
		/// string that failed to parse. linkId is cast to WebLinkId without a range check.
		/// </summary>
		public Uri GetLicenseWeblink(int linkId, CultureInfo ci)
		{
			try
			{
				IWebLink webLink = new CWebLinkAdapter((WebLinkId)linkId, ci);
				
				string linkString = null;
				try
				{
					if(webLink != null)
						return new Uri(linkString = webLink.GetURL());
				}
				catch(UriFormatException e)
				{
					Logger.Error("String returned by CWebLinkAdapter.GetURL() is not an URI", linkString, e);
				}
			}
			catch(Exception e)
			{
				Logger.Error("Unexpected exception", e);
			}
			
			return null;
		}

		public bool LaunchHelp(System.Globalization.CultureInfo startCulture)
		{
			// Returns false when no help launcher was ever created because the license gave no app
			// name.
			return helpLauncher != null && helpLauncher.LaunchHelp(startCulture);
		}

		public bool IsLanguageAllowed(CultureInfo culture)
		{
			lock(usage)
				{
					CheckLicenseCreated();
					return applicationLicense.IsLanguageAllowed(culture);
				}
		}

		public CultureInfo FindAvailableCulture    (CultureInfo culture)
		{
			lock(usage)
				{
					CheckLicenseCreated();
					return cultureInfoHelper.FindAvailableCulture(culture);
				}
		}
		
		public CultureInfo FindAvailableCulture    (string culture)
		{
			lock(usage)
				{
					CheckLicenseCreated();
					return cultureInfoHelper.FindAvailableCulture(culture);
				}
		}
		
		/// <summary>
		/// The stored current language and the global resources change only if the license accepts
		/// the culture; on refusal nothing is changed and false is returned.
		/// </summary>
		private bool SetLanguage(CultureInfo culture)
		{
			lock(usage)
				{
					CheckLicenseCreated();
					
					if(ellemexApplication == null)
						throw new FrameworkException("License destroyed prematurely");
					
					bool res = ellemexApplication.SetAdvrCntrLanguage(culture);
					if(res)
					{
						appInstInfo.SetAppCurrentLanguage(culture.Name);
						FillGlobalResources(culture);
					}
					return res;
				}
		}
		
		public CultureInfo GetLanguage()
		{
			lock(usage)
				{
					CheckLicenseCreated();
					
					if(appInstInfo == null)
						throw new FrameworkException("License destroyed prematurely");
					
					string langStr;
					try
					{
						// A null or unknown culture name raises ArgumentException or its subclass
						// CultureNotFoundException, which lead to the en-US fallback.
						langStr = appInstInfo.GetAppCurrentLanguage();
						return new CultureInfo(langStr);
					}
					catch(ArgumentException)
					{
						return new CultureInfo("en-US");
					}
				}
		}

		/// <summary>
		/// Read without the lock; unknown names give null. The usage collector entry returns the
		/// raw COM interface, or null when statistics are off or failed.
		/// </summary>
		public Object GetUnderlyingObject(string name)
		{
			switch(name)
			{
			case "ApplicationLicense":
				return applicationLicense;
			case "EllemexApplication":
				return ellemexApplication;
			case "SolutionExplorer":
				return sExplorer;
			case "ApplicationInstallationInfo":
				return appInstInfo;
			case "UsageStatisticsCollector":
				return usageCollector != null ? usageCollector.Pointer : null;
			default:
				return null;
			}
		}

		/// <summary>
		/// Runs the action directly on the dispatcher's thread, otherwise marshals it there
		/// synchronously with Invoke and waits.
		/// </summary>
		static void EnsureThread(Action act, Dispatcher d)
		{
			if(d.CheckAccess())
			{
				act();
				return;
			}
			
			d.Invoke(act);
		}

		/// <summary>
		/// MainWindow is read on the application's dispatcher thread. The result is IntPtr.Zero
		/// when there is no application or no main window, and also for a window with no handle
		/// yet.
		/// </summary>
		static IntPtr GetMainWindowHandle()
		{
			IntPtr mainWindowHandle = new IntPtr(0);
			
			Application app = Application.Current;
			Window w = null;
			
			if(app != null)
				EnsureThread(() =>
				             	{
				             	 	w = app.MainWindow;
				             	 	if(w != null)
				             	 		mainWindowHandle = new WindowInteropHelper(w).Handle;
				             	}, app.Dispatcher);
			
			return mainWindowHandle;
		}

		/// <summary>
		/// Checks in order: license permission and installation (CheckAndDisplayApplication, with
		/// allowed passed by ref starting true), Solution Explorer's install record, the path, and
		/// file existence, then starts the file through the shell. Refusals, a missing file or a
		/// Win32 start failure return false; Solution Explorer errors and a null path throw
		/// FrameworkException.
		/// </summary>
		public bool StartEllemexApplication(EllemexApplicationId eAppID, string arguments)
		{
			bool allowed = true;
			bool installed = true;
			
			WithLocalEllemexApplication(localEllemexApplication =>
				{
					CheckLicenseCreated();
					
					if(localEllemexApplication == null)
						throw new FrameworkException("License already destroyed");
					
					IntPtr mainWindowHandle = GetMainWindowHandle();
					
					installed = localEllemexApplication.CheckAndDisplayApplication(eAppID,
					                                                            mainWindowHandle,
					                                                            null, null,
					                                                            WebLinkId.WEBLINK_NONE,
					                                                            ref allowed);
				}
			);
			
			if(!allowed || !installed)
			{
				if(!allowed)
					Logger.DebugFormat("Application with id {0} not allowed to run by license", eAppID);
				if(!installed)
					Logger.DebugFormat("Application with id {0} not installed", eAppID);
				
				return false;
			}
			
			string appPath = null;
			
			lock(usage)
				{
					if(sExplorer == null)
						throw new FrameworkException("License destroyed in process");
					
					try
					{
						if(!sExplorer.IsInstalledApp((int)eAppID))
						{
							Logger.WarnFormat("application with ID {0} is not installed according to solution explorer, although license reports it as installed", eAppID);
							// License and Solution Explorer disagree here; this is treated as not
							// installed rather than as an error.
							return false;
						}
						
						ApplicationInstallationInfo appInstallationInfo = sExplorer[(int)eAppID];
						if(appInstallationInfo == null)
						{
							string msg = String.Format(
								"couldn't obtain ApplicationInstallationInfo for app id {0} from solution explorer",
								eAppID);
							Logger.Error(msg);
							throw new FrameworkException(msg);
						}
						
						appPath = appInstallationInfo.InstallationPath;
					}
					catch(SEGenericException e)
					{
						Logger.Error("Communication to solution explorer failed", e);
						throw new FrameworkException("cannot obtain install path from solution explorer", e);
					}
				}
			
			if(appPath == null)
			{
				string msg = String.Format("Cannot determine application's path for ID {0}", eAppID);
				Logger.Error(msg);
				throw new FrameworkException(msg);
			}
			
			if(!File.Exists(appPath))
			{
				Logger.ErrorFormat("File not found by path {1} (app ID {0})", eAppID, appPath);
				return false;
			}
			
			Process process = new Process();
			process.StartInfo.FileName = appPath;
			// Shell execution lets the system resolve how to open the path; the caller's arguments
			// are passed only when non-null.
			process.StartInfo.UseShellExecute = true;
			if(arguments != null)
				process.StartInfo.Arguments = arguments;
			
			try
			{
				process.Start();
			}
			catch(Win32Exception e)
			{
				Logger.Warn("Starting external application failed", e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Separates never-initialized from initialized-but-released; once Uninitialize nulls the
		/// license, every guarded call throws the second message.
		/// </summary>
		void CheckLicenseCreated()
		{
			if(!isInitialized)
				throw new FrameworkException("License was not initialized");
			
			if(applicationLicense == null)
				throw new FrameworkException("License was not initialized successfully");
		}
		
		/// <summary>
		/// Maps license branding IDs to framework brandings; the end marker maps to
		/// Branding.Default, and IDs not listed fall back to Default in ReadLicenseValues.
		/// </summary>
		static Dictionary<EnumBrandingId, Branding> brandingMap = new Dictionary<EnumBrandingId, Branding>{
			{EnumBrandingId.BrandingIdEllemex          , Branding.Ellemex          },
			{EnumBrandingId.BrandingIdLinux         , Branding.EllemexLinux     },
			{EnumBrandingId.BrandingIdMedia         , Branding.EllemexMedia     },
			{EnumBrandingId.BrandingIdVideoart      , Branding.EllemexVideoart  },
			{EnumBrandingId.BrandingIdBrandingIdEnd , Branding.Default       }
		};
		
		/// <summary>
		/// Retail and the end marker both map to Standard, OEM maps to Express; any subbrand not
		/// listed also falls back to Standard.
		/// </summary>
		static Dictionary<EnumSubBrandId, ApplicationFlavour> flavourMap = new Dictionary<EnumSubBrandId, ApplicationFlavour>{
			{EnumSubBrandId.SubBrandIdRetail  , ApplicationFlavour.Standard },
			{EnumSubBrandId.SubBrandIdOem     , ApplicationFlavour.Express  },
			{EnumSubBrandId.SubBrandIdNsl     , ApplicationFlavour.Nsl      },
			{EnumSubBrandId.SubBrandIdBusiness, ApplicationFlavour.Business },
			{EnumSubBrandId.SubBrandIdEnd     , ApplicationFlavour.Standard },
		};
	}
}
