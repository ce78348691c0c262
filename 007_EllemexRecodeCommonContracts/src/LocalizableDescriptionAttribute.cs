using System;
using System.ComponentModel;

namespace Ellemex.Recode.CommonContracts
{
	/// <summary>
	/// Localizable description attribute. 
	/// You can setup resource key in description attribute, 
	/// and get LocalizedDescription value with appropriate translation in runtime.
	/// </summary>
	[Serializable]
	public class LocalizableDescriptionAttribute : DescriptionAttribute
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="resourceKey"> magic resource key to get value from resource dictionary</param>
		public LocalizableDescriptionAttribute(string resourceKey)
			: base(resourceKey)
		{
		}

		/// <summary>
		/// Localized description 
		/// </summary>
		public string LocalizedDescription
		{
			// LocalizedDescription starts unset. Description holds the resource key, and this
			// property is filled later at runtime with the translated text.
			get;
			set;
		}
	}
}
