using System;
using System.Configuration;

using Ellemex.Framework.UXLibrary.Dialogs.NeverShowThisAgainImpl;

namespace Ellemex.Framework.UXLibrary.Dialogs
{
	/* There are two flavours of INeverShowThisAgain:
	
	 1. Suppress-only 
			Behaviour is that you add a checkbox "never show this again" to a Message Dialog Box. After the user started it and checked the checkbox, the message  is never shown again.
			
	 2. Suppress / Remember Choice
			The message box is never shown again. But you can programmatically query the last choice from the user.
			
	 You can create instances for Case 1 with:
	     new NeverShowThisAgain().FromSettings(Settings.Default, "MySuppressProperty");
	     
	 You can create instances for case 2 with:
	     NeverShowThisAgain.FromSettings(Settings.Default, "MySuppressProperty", "MyChoisProperty");
	 
	 Case 2 is to be used for "persistent" MessageBoxes (showing up after the program got restarted). You need to pass a Settings object in both cases. The properties "MySuppressProperty" must be "bool", the properties "MyChoisProperty" must be "PredefinedButtonId?" ("?" shorthand for "Nullable").
	 
	 You can also create non-settings-based instances with:
	     NeverShowThisAgain.FromCallbacks(...)
	 you need to pass a callback to SuppressShow set and to get, and passing a callback for Choise to set and get is optional.

	*/
	
	public class NeverShowThisAgain
	{
		// properties needs to point to a settings object.
		// suppressProperty should be bool, choiceProperty should be Nullable<PredefinedButtonId>
		public static INeverShowThisAgain FromSettings(SettingsBase settings, string suppressProperty, string choiceProperty)
		{
			// Static. Stores both the suppress flag and the user's choice.
			return new FromSettingsEx(settings, suppressProperty, choiceProperty);
		}

		// property needs to point to a settings object.
		// suppressProperty should be bool
		// The resulting instance wont save a dialog output (only a "remember me"-choice)
		public INeverShowThisAgain FromSettings(SettingsBase settings, string suppressProperty)
		{
			return new NeverShowThisAgainImpl.FromSettings(settings, suppressProperty);
		}

		// set/get-callback interface
		public static INeverShowThisAgain FromCallbacks(Func<bool> getSuppress, Action<bool> setSuppress, Func<PredefinedButtonId?> getChoice, Action<PredefinedButtonId?> setChoice)
		{
			return new FromCallbacksEx(getSuppress, setSuppress, getChoice, setChoice);
		}

		/// <summary>
		/// Overload without choice callbacks, for suppress-only use.
		/// </summary>
		public static INeverShowThisAgain FromCallbacks(Func<bool> getSuppress, Action<bool> setSuppress)
		{
			return new NeverShowThisAgainImpl.FromCallbacks(getSuppress, setSuppress);
		}
	}
}
