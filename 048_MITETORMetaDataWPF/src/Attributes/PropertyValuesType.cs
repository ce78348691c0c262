/*
 * Names the value lists a property can draw on; None, the first member, is the enum's default
 * value.
 */
namespace MITETOR.MetaDataWPF.Attributes
{
	public enum PropertyValuesType
	{
		None,
		Genres,
		EnsembleTypes,
		InstrumentTypes, 
		Instruments
	}
}
