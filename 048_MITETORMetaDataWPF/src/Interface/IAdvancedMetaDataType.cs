/*
 * Declares read-write string properties for ensemble and performer details on a metadata object.
 */
namespace MITETOR.MetaDataWPF.Interface
{
	public interface IAdvancedMetaDataType
	{
		string Ensemble
		{
			get;
			set;
		}

		string EnsembleType
		{
			get;
			set;
		}

		string Performer
		{
			get;
			set;
		}

		string PerformerInstrument
		{
			get;
			set;
		}

		string PerformerInstrumentType
		{
			get;
			set;
		}
	}
}
