namespace EvdaZa.Extensions
{
	using System;
	using System.Linq;
	using System.Reflection;

	/// <summary>Extensions for Reflection.CustomAttributeProvider</summary>
	public static class CustomAttributeProviderExtension
	{
		/// <summary>Gets the Description of an enum field.</summary>
		/// <param name="item">The enum field</param>
		/// <returns>The Description</returns>
		/// <exception cref="ArgumentNullException">item is null</exception>
		/// <exception cref="ArgumentException">item has no Description</exception>
		public static string GetDescription(this ICustomAttributeProvider item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			// Only a DescriptionAttribute declared directly on the item counts, because inherit is
			// false; if several are present, the first one returned is used.
			var description = item
				.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false)
				.OfType<System.ComponentModel.DescriptionAttribute>()
				.FirstOrDefault();

			if (description != null)
			{
				return description.Description;
			}

			// A missing Description is reported as a caller error rather than returned as null or
			// an empty string.
			throw new ArgumentException("Item does not have a DescrtiptionAttribute: " + item);
		}
	}
}
