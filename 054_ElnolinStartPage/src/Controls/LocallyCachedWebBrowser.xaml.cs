/*
 * Hosts a browser that shows a start page from a folder on disk. It first fills that folder from
 * an embedded archive, then refreshes it from a server. On load, the storage folder is created and
 * navigation is queued at background priority. If no cached index.html exists, the resource named
 * by EmbeddedWebSiteUri is unpacked first. After each navigation with a WebLink set, a POST
 * download starts when none is running, and its reply is unpacked the same way before the browser
 * reloads. The webClient field doubles as the in-progress flag these steps share.
 */
using System;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Resources;
using System.Windows.Threading;
using EvdaZa;
using Ellemex.License;
using Elnolin.Helper;
using Elnolin.Sdk;
using Elnolin.Sdk.Helper;
using Elnolin.Sdk.ViewModels;
using Elnolin.StartPage.Helper;

namespace Elnolin.StartPage.Controls
{
	public partial class LocallyCachedWebBrowser
	{
		/// <summary>
		/// Text left in a path when the environment defines no such variable;
		/// ExpandEnvironmentVariables below swaps it for the matching special folder.
		/// </summary>
		private const String localAppdata = "%LOCALAPPDATA%";
		private const String LocalWebPageFileName = "index.html";
		private const String LocalWebPageFolderName = "Local";
		/// <summary>
		/// Non-null only while an update download is running; the completion handler sets it back
		/// to null.
		/// </summary>
		private WebClient webClient = null;

		/// <summary>
		/// Pack URI of the archive unpacked when no cached page exists, registered under the
		/// wrapper's name EmbeddedWebSiteUri.
		/// </summary>
		public static readonly DependencyProperty FallbackUriProperty =
			DependencyProperty.Register("EmbeddedWebSiteUri", typeof(Uri), typeof(LocallyCachedWebBrowser));

		/// <summary>
		/// The default None turns off server updates after navigation.
		/// </summary>
		public static readonly DependencyProperty WebLinkProperty =
			DependencyProperty.Register("WebLink", typeof(WebLinkId), typeof(LocallyCachedWebBrowser), new UIPropertyMetadata(WebLinkId.None));

		/// <summary>
		/// May hold environment variables; it is expanded again every time a path is built from it.
		/// </summary>
		public static readonly DependencyProperty StoragePathProperty =
			DependencyProperty.Register("StoragePath", typeof(String), typeof(LocallyCachedWebBrowser));
		
		public LocallyCachedWebBrowser()
		{
			InitializeComponent();
			Loaded += self_Loaded;
		}

		public Uri EmbeddedWebSiteUri
		{
			get { return (Uri)GetValue(FallbackUriProperty); }
			set { SetValue(FallbackUriProperty, value); }
		}

		public WebLinkId WebLink
		{
			get { return (WebLinkId)GetValue(WebLinkProperty); }
			set { SetValue(WebLinkProperty, value); }
		}

		public String StoragePath
		{
			get { return (String)GetValue(StoragePathProperty); }
			set { SetValue(StoragePathProperty, value); }
		}

		/// <summary>
		/// If the storage folder cannot be created, the handler traces the failure and returns, so
		/// no page is ever navigated to.
		/// </summary>
		private void self_Loaded(Object sender, RoutedEventArgs e)
		{
			System.Diagnostics.Trace.TraceInformation("LocallyCachedWebBrowser.Loaded");

			// The scripting object is attached only when the browser's major version is above 6.
			if (this.webBrowser.Version.Major > 6)
			{
				this.webBrowser.ObjectForScripting = new ScriptObject();
			}

			try
			{
				String storagePath = ExpandEnvironmentVariables(StoragePath);

				if (!Directory.Exists(storagePath))
				{
					Directory.CreateDirectory(storagePath);
				}
			}
			catch (IOException ioException)
			{
				System.Diagnostics.Trace.Fail("Cannot create storage path for locally cached web browser.", ioException.ToString());
				return;
			}

			// Deferred through the dispatcher at Background priority, so it runs after pending
			// higher-priority work instead of inside the Loaded handler.
			BeginNavigateToLocalWebPage();
		}

		/// <summary>
		/// Expands variables, then replaces any %LOCALAPPDATA% that survived expansion with the
		/// local application data folder, so "%LOCALAPPDATA%\Start" always resolves to that folder
		/// plus \Start.
		/// </summary>
		private String ExpandEnvironmentVariables(String path)
		{
			String expandedPath = Environment.ExpandEnvironmentVariables(path);

			if (expandedPath.Contains(localAppdata))
			{
				expandedPath = expandedPath.Replace(localAppdata, Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
			}

			return expandedPath;
		}

		private void BeginNavigateToLocalWebPage()
		{
			Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)NavigateToLocalWebPage);
		}

		/// <summary>
		/// Unpacks the embedded site only when index.html is missing, then navigates only if the
		/// file now exists, so a missing resource leaves the browser where it was.
		/// </summary>
		private void NavigateToLocalWebPage()
		{
			if (!FileOperations.Exists(LocalWebPagePath))
			{
				ExtractWebSiteResourceToLocalWebSite();
			}

			if (FileOperations.Exists(LocalWebPagePath))
			{
				webBrowser.Navigate(LocalWebPagePath);
			}
		}

		private void ExtractWebSiteResourceToLocalWebSite()
		{
			StreamResourceInfo streamResourceInfo = Application.GetResourceStream(EmbeddedWebSiteUri);

			if (streamResourceInfo == null)
			{
				System.Diagnostics.Trace.TraceWarning("Embedded web site resouce not found.");
				return;
			}

			ExtractStreamToLocalWebSite(streamResourceInfo.Stream);
		}

		/// <summary>
		/// Unpacks into a sibling ".new" folder and only afterwards replaces the live folder, so
		/// the current site stays whole while extraction runs. When CheckStream reports no new
		/// files, nothing on disk changes. Errors are traced and swallowed while a cached
		/// index.html still exists; otherwise they are rethrown.
		/// </summary>
		private void ExtractStreamToLocalWebSite(Stream stream)
		{
			try
			{
				Boolean newFilesExist;

				if (!SevenZipHelper.CheckStream(stream, out newFilesExist))
				{
					throw new FileNotFoundException("SevenZipSharp or 7-Zip library not found.");
				}

				if (!newFilesExist)
				{
					return;
				}

				String newWebSitePath = LocalWebSitePath + ".new";

				// Files left by an earlier interrupted run would otherwise mix with the new ones.
				if (Directory.Exists(newWebSitePath))
				{
					Directory.Delete(newWebSitePath, true);
				}

				if (!SevenZipHelper.ExtractStream(stream, newWebSitePath))
				{
					throw new FileNotFoundException("SevenZipSharp or 7-Zip library not found.");
				}

				// Directory.Move fails if the target exists, so the old site is removed first.
				DeleteLocalWebSite();
				Directory.Move(newWebSitePath, LocalWebSitePath);
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.TraceError("Extraction of local web site from stream failed.\n" + ex);

				if (FileOperations.Exists(LocalWebPagePath))
				{
					return;
				}

				throw;
			}
		}

		private void DeleteLocalWebSite()
		{
			var localWebSiteParentDirectory = new DirectoryInfo(LocalWebSitePath);

			if (localWebSiteParentDirectory.Exists)
			{
				localWebSiteParentDirectory.Delete(true);
			}
		}

		private String LocalWebSitePath
		{
			get { return Path.Combine(ExpandEnvironmentVariables(StoragePath), LocalWebPageFolderName); }
		}

		private String LocalWebPagePath
		{
			get { return Path.Combine(LocalWebSitePath, LocalWebPageFileName); }
		}

		private static byte[] GetPostDataOfTopicId(WebLinkId webLink)
		{
			// The country stays empty unless an authenticated user is found in the composition
			// container.
			var countryCode = string.Empty;
			var user = CompositionHelper.Default.Container.GetExportedValueOrDefault<IUserAuthentication>();

			if (user != null && user.IsAuthenticated)
			{
				countryCode = user.AccountData.Country;
			}

			return AppStoreTopicHelper.GetPostDataOfTopicId(webLink, countryCode);
		}

		private void webBrowser_PreviewKeyDown(Object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
		{
			// Plain F1 goes to the application's Help command on the main window, but only while
			// the browser's own shortcuts are disabled.
			if (e.KeyCode == System.Windows.Forms.Keys.F1 && e.Modifiers == System.Windows.Forms.Keys.None && !webBrowser.WebBrowserShortcutsEnabled)
			{
				Window window = null;
				Application app = Application.Current;

				if (app != null)
				{
					window = app.MainWindow;
				}

				if (window != null)
				{
					ApplicationCommands.Help.Execute(null, window);
				}
			}
		}

		private void webBrowser_NewWindow(Object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Links that would open a new window are blocked.
			e.Cancel = true;
		}

		/// <summary>
		/// Each navigation may start one server update; WebLink None disables this, and a running
		/// download prevents a second one.
		/// </summary>
		private void webBrowser_Navigated(Object sender, System.Windows.Forms.WebBrowserNavigatedEventArgs e)
		{
			if (WebLink == WebLinkId.None)
			{
				return;
			}

			if (IsWebClientAvailable)
			{
				BeginUpdateLocalWebSite();
			}
		}

		private void BeginUpdateLocalWebSite()
		{
			Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)UpdateLocalWebSite);
		}

		/// <summary>
		/// Created on first access; the setter lets the completion handler clear it.
		/// </summary>
		private WebClient WebClient
		{
			get { return webClient ?? (webClient = new WebClient()); }
			set { webClient = value; }
		}

		private Boolean IsWebClientAvailable
		{
			// True when no download is in progress, meaning the field is null; reading it never
			// creates a client.
			get { return webClient == null; }
		}

		/// <summary>
		/// Posts the topic data for WebLink to the configured home page URL; the response bytes are
		/// later unpacked as the site archive.
		/// </summary>
		private void UpdateLocalWebSite()
		{
			Byte[] postData = GetPostDataOfTopicId(WebLink);

			WebClient.UploadDataCompleted += webClient_UploadDataCompleted;
			var url = new Uri(Properties.Settings.Default.HomePageUrl, UriKind.RelativeOrAbsolute);
			WebClient.UploadDataAsync(url, postData);
			System.Diagnostics.Trace.TraceInformation("Download of local website started");
		}

		private void webClient_UploadDataCompleted(Object sender, UploadDataCompletedEventArgs e)
		{
			try
			{
				WebClient.UploadDataCompleted -= webClient_UploadDataCompleted;

				if (e.Cancelled)
				{
					return;
				}

				if (e.Error == null)
				{
					using (var stream = new MemoryStream(e.Result))
					{
						ExtractStreamToLocalWebSite(stream);
					}

					// Reloads so the freshly extracted files are shown.
					webBrowser.Refresh();
				}
				else
				{
					System.Diagnostics.Trace.TraceWarning("Download of local website update failed.{0}{1}", Environment.NewLine, e.Error);
				}
			}
			finally
			{
				// Disposing and clearing the client makes IsWebClientAvailable true again, so the
				// next navigation can start another update.
				WebClient.Dispose();
				WebClient = null;
			}
		}

	}
}
