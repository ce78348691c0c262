using System;

namespace MITETOR.MetaDataWPF.Attributes
{
	/// <summary>
	/// Marks a property that the dialogs show as an editable value whose edits can be revoked; the
	/// subclasses say which kind of control shows it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class IsRevocableProperty : Attribute
	{
	}
}
