using System;

namespace MITETOR.MetaDataWPF.Attributes
{
	/// <summary>
	/// A revocable property shown in a text or combo box control; HasPropertyValuesType names the
	/// list its values are picked from, None for free text.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class IsRevocablePropertyControlRevocableProperty : IsRevocableProperty
	{
		public PropertyValuesType HasPropertyValuesType { get; set; }
	}
}
