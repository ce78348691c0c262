using System;
using System.Reflection;

namespace MITETOR.MetaDataWPF.Attributes
{
	/// <summary>
	/// Names the metadata key that a property of a data type holds.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class AssociatedMetaData : Attribute
	{
		private readonly string _metaDataKey;

		public AssociatedMetaData(string metaDataKey)
		{
			_metaDataKey = metaDataKey;
		}

		/// <summary>
		/// The key of the property's AssociatedMetaData attribute, or null when it has none.
		/// </summary>
		public static string GetMetaDataKeyForProperty(PropertyInfo property)
		{
			var attribute = Attribute.GetCustomAttribute(property, typeof(AssociatedMetaData)) as AssociatedMetaData;
			return attribute == null ? null : attribute._metaDataKey;
		}
	}
}
