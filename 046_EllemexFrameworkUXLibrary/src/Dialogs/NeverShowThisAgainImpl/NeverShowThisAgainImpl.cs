/*
 * Backs INeverShowThisAgain with entries of a SettingsBase. FromSettings maps SuppressShow to a
 * bool setting and reports no Choice, while FromSettingsEx adds a nullable PredefinedButtonId
 * setting for Choice. Both check the setting types in their constructors, so a wrong type fails at
 * creation rather than on first use. Setters only change the in-memory settings value, and nothing
 * here calls Save.
 */
using System;
using System.Configuration;

namespace Ellemex.Framework.UXLibrary.Dialogs.NeverShowThisAgainImpl
{	
	// SuppressProperty must be a bool Setting
	internal class FromSettings : INeverShowThisAgain
	{
		protected SettingsBase Settings;
		
		protected string SuppressProperty;
		
		public FromSettings(SettingsBase settings, string suppressProperty)
		{
			if (settings == null)
			{
				throw new ArgumentNullException("settings");
			}
			
			if (suppressProperty == null)
			{
				throw new ArgumentNullException("suppressProperty");
			}
			
			Settings = settings;
			SuppressProperty = suppressProperty;
			// Rejects a setting whose current value is null or anything but bool by throwing
			// SettingsPropertyWrongTypeException.
			CheckAllow();
		}
		
		private void CheckAllow()
		{
			object val = Settings[SuppressProperty];
			
			if ((val == null) || (val.GetType() != typeof(bool)))
			{
				throw new SettingsPropertyWrongTypeException("`" + SuppressProperty + "' setting is not a bool");
			}
		}
		
		public virtual bool SuppressShow
		{
			get
			{
				return (bool)(Settings[SuppressProperty]);
			}
			set
			{
				Settings[SuppressProperty] = value;
			}
		}
		
		/// <summary>
		/// The base variant has no choice storage: the getter is always null and assignments are
		/// discarded.
		/// </summary>
		public virtual PredefinedButtonId? Choice
		{
			get
			{
				return null;
			}
			set
			{
			}
		}
	}

	// has the properties of FromSettings and a Choice-Property
	// ChoiceProperty is expected to be of Type "PredefinedButtonId" (possibly null)
	internal class FromSettingsEx : FromSettings
	{
		string ChoiceProperty;
		
		/// <summary>
		/// The base constructor validates the suppress setting before choiceProperty is
		/// null-checked here.
		/// </summary>
		public FromSettingsEx(SettingsBase settings, string allowProperty, string choiceProperty)
			: base(settings, allowProperty)
		{
			if (choiceProperty == null)
			{
				throw new ArgumentNullException("choiceProperty");
			}
			
			ChoiceProperty = choiceProperty;
			CheckChoice();
		}
		
		private void CheckChoice()
		{
			object val = Settings[ChoiceProperty];
			
			// A null value passes, since "no choice yet" is stored as null; any non-null value
			// must be a PredefinedButtonId.
			if ((val != null) && (val.GetType() != typeof(PredefinedButtonId)))
			{
				throw new SettingsPropertyWrongTypeException("`" + ChoiceProperty + "' setting is not a \"MessageBoxButtonId?\"");
			}
		}
		
		public override PredefinedButtonId? Choice
		{
			get
			{
				// Unboxing to the nullable type maps a stored null to null and a boxed
				// PredefinedButtonId to its value.
				return (PredefinedButtonId?)Settings[ChoiceProperty];
			}
			set
			{
				Settings[ChoiceProperty] = value;
			}
		}
	}
}
