using System;

namespace MITETOR.MetaDataWPF.Attributes
{
	/// <summary>
	/// A revocable property shown as album art.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class IsAlbumArtRevocableProperty : IsRevocableProperty
	{
	}
}
