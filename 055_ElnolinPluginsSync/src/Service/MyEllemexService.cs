namespace Elnolin.Plugins.Sync.Service
{
	using Elnolin.Plugins.Sync.Models;
	using System;
	using System.Collections.Specialized;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;

	/// <summary>
	/// Provides various command to communicates to the MyEllemex.
	/// </summary>
	public class MyEllemexService : IMyEllemexService
	{
		/// <summary>
		/// private field for the ellemex service
		/// </summary>
		private static MyEllemexService ellemexService = new MyEllemexService();

		/// <summary>
		/// MyEllemex server.
		/// </summary>
		private static string MyEllemexServer { get { return Properties.Settings.Default.MyEllemexServer; } }

		/// <summary>
		/// captcha retrieved count;
		/// </summary>
		private int refreshCount;

		/// <summary>
		/// MyEllemex consumer.
		/// </summary>
		private readonly MyEllemexFileSystem ellemexFileSystem;

		/// <summary>
		/// Gets an instance for class.
		/// </summary>
		public static MyEllemexService Instance
		{
			get
			{
				if (ellemexService == null)
				{
					ellemexService = new MyEllemexService();
				}

				return ellemexService;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MyEllemexService" /> class
		/// </summary>
		private MyEllemexService()
		{
			this.ellemexFileSystem = new MyEllemexFileSystem();
		}

		/// <summary>
		/// Determine whether user has connected to the internet or not.
		/// </summary>
		/// <returns>true if user has connected to the internet, otherwise false.</returns>
		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
		public bool IsConnected()
		{
			Internet internet = new Internet();
			return internet.IsConnected();
		}

		/// <summary>
		/// Login to My Ellemex.
		/// </summary>
		/// <param name="userName">user name</param>
		/// <param name="password">password</param>
		/// <returns>user's account</returns>
		public UserAccount LogOn(string userName, string password)
		{
			// An account already marked as logged on is returned as is; the given credentials are
			// ignored and the server is not contacted.
			if (this.ellemexFileSystem.UserAccount != null && this.ellemexFileSystem.UserAccount.IsLogOn)
			{
				return this.ellemexFileSystem.UserAccount;
			}

			bool isLoginSuccessful = this.ellemexFileSystem.LogOn(userName, password);

			if (isLoginSuccessful)
			{
				return this.ellemexFileSystem.UserAccount;
			}

			this.ellemexFileSystem.UserAccount.IsLogOn = false;

			// Code, message and field are copied from the server's error collection so the caller
			// can point the user at the offending input.
			NameValueCollection tempV = this.ellemexFileSystem.RestErrorCollection;
			if (tempV != null && tempV.Count > 0)
			{
				this.ellemexFileSystem.UserAccount.ErrorCode = tempV.Get("Code");
				this.ellemexFileSystem.UserAccount.ErrorMessage = tempV.Get("Message");
				this.ellemexFileSystem.UserAccount.ErrorField = tempV.Get("Field");
			}
			else
			{
				// The server supplied no error details, so a failed logon is reported with a
				// generic credentials code.
				this.ellemexFileSystem.UserAccount.ErrorCode = "InvalidUserOrPassword";
			}

			return this.ellemexFileSystem.UserAccount;
		}

		/// <summary>
		/// Logs off
		/// </summary>
		/// <returns>an instance of UserAccount</returns>
		public UserAccount LogOff()
		{
			// A new account object is returned rather than the stored one, so callers never
			// receive the logged-off user's details.
			UserAccount userAccount = new UserAccount();

			if (this.ellemexFileSystem.UserAccount.IsLogOn)
			{
				// log off
				bool isLogOffSuccessful = this.ellemexFileSystem.LogOff();

				userAccount.IsLogOn = isLogOffSuccessful;
				if (!isLogOffSuccessful)
				{
					userAccount.Email = String.Empty;
					userAccount.UserName = String.Empty;
					userAccount.UserId = String.Empty;
					userAccount.AutoLogOn = false;
				}
			}
			else
			{
				// Not logged on: a blank account is returned without contacting the server.
				userAccount.IsLogOn = false;
				userAccount.Email = String.Empty;
				userAccount.UserName = String.Empty;
				userAccount.UserId = String.Empty;
				userAccount.AutoLogOn = false;
			}

			return userAccount;
		}

		/// <summary>
		/// Register new account
		/// </summary>
		/// <param name="userAccount">user account</param>
		/// <param name="captCha">captcha</param>
		/// <param name="cookie">cookie</param>
		/// <returns>an instance of UserAccount</returns>
		public UserAccount Register(UserAccount userAccount, string captCha, string cookie)
		{
			if (userAccount != null)
			{
				// register
				bool isRegisterSuccessful = this.ellemexFileSystem.Register(userAccount, captCha, cookie);

				if (isRegisterSuccessful)
				{
					userAccount.IsRegisterSuccessfully = true;
				}
				else
				{
					userAccount.IsRegisterSuccessfully = false;

					var tempV = this.ellemexFileSystem.RestErrorCollection;
					if (tempV != null && tempV.Count > 0)
					{
						userAccount.ErrorCode = tempV.Get("Code");
						userAccount.ErrorMessage = tempV.Get("Message");
						userAccount.ErrorField = tempV.Get("Field");
					}
					else
					{
						// "None" marks a failed registration for which the server gave no error
						// details.
						userAccount.ErrorCode = "None";
					}
				}

				return userAccount;
			}

			// A null account yields null without any server call.
			return null;
		}

		/// <summary>
		/// Update user profile info.
		/// </summary>
		/// <param name="userAccount">user account instance</param>
		/// <returns>true if success, otherwise false.</returns>
		public bool UpdateUserProfile(UserAccount userAccount)
		{
			if (userAccount == null)
			{
				// A null account is rejected without contacting the server.
				return false;
			}

			return this.ellemexFileSystem.ChangeUserDetail(userAccount);
		}

		/// <summary>
		/// Retrieved Captcha url from the My Ellemex server.
		/// </summary>
		/// <returns>url for the captcha</returns>
		public Uri CaptChaUrl()
		{
			try
			{
				string url = this.ellemexFileSystem.RetrieveCaptCha();
				// The counter is incremented before the URL is built, so the first request carries
				// reload=1, the third reload=3, and every request in this instance gets a distinct
				// URL.
				this.refreshCount = this.refreshCount + 1;
				// The server returns a relative path that already contains a query string, which
				// is why the counter is appended with '&' rather than '?'.
				Uri uri = new Uri("http://" + MyEllemexServer + "/" + url + "&reload=" + this.refreshCount.ToString(CultureInfo.InvariantCulture));
				return uri;
			}
			catch (NullReferenceException ex)
			{
				// Only NullReferenceException is caught and turned into a null result; any other
				// exception, such as a malformed URI, reaches the caller.
				System.Diagnostics.Trace.TraceInformation(ex.Message);
				return null;
			}
		}
	}
}
