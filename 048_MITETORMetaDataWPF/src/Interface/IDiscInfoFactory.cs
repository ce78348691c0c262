/*
 * Declares building a DiscInfo from disc-level values and a list of per-track value dictionaries.
 */
using System.Collections.Generic;
using MITETOR.MetaDataWPF.Data;

namespace MITETOR.MetaDataWPF.Interface
{
	public interface IDiscInfoFactory
	{
		DiscInfo CreateDiscInfo(IDictionary<string, object> values, IList<IDictionary<string, object>> tracks);
	}
}
