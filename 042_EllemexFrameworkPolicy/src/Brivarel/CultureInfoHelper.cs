using System;
using System.Globalization;

namespace Ellemex.Framework.Policy.Brivarel
{
	/// <summary>
	/// Chooses a UI language among those installed with the application that the licence allows.
	/// </summary>
	public class CultureInfoHelper
	{
		string[] installedLanguages;
		Func<CultureInfo, bool> isAllowed;

		public CultureInfoHelper(string[] installedLanguages, Func<CultureInfo, bool> isAllowed)
		{
			this.installedLanguages = installedLanguages ?? new string[0];
			this.isAllowed = isAllowed;
		}

		/// <summary>
		/// The installed and allowed culture of the same name, else the first one of the same
		/// language; null when there is none.
		/// </summary>
		public CultureInfo FindAvailableCulture(CultureInfo culture)
		{
			if(culture == null)
				return null;

			CultureInfo sameLanguage = null;
			foreach(string name in installedLanguages)
			{
				CultureInfo installed;
				try
				{
					installed = new CultureInfo(name);
				}
				catch(ArgumentException)
				{
					continue;
				}

				if(!isAllowed(installed))
					continue;
				if(string.Equals(installed.Name, culture.Name, StringComparison.OrdinalIgnoreCase))
					return installed;
				if(sameLanguage == null && installed.TwoLetterISOLanguageName == culture.TwoLetterISOLanguageName)
					sameLanguage = installed;
			}
			return sameLanguage;
		}

		public CultureInfo FindAvailableCulture(string culture)
		{
			try
			{
				return FindAvailableCulture(new CultureInfo(culture));
			}
			catch(ArgumentException)
			{
				return null;
			}
		}
	}
}
