/*
 * Names the kinds of restriction on a property's allowed values.
 */
namespace Ellemex.Recode.CommonContracts.Encoding
{
	public enum PropertyRestriction
	{
		List,
		Range,
		Infinite,
		OnlyReadable
	}
}
