using MITETOR.Utils.Client.Interface;
using MITETOR.WebCommunity.Core.Model.Data;
using System.Collections.Generic;

namespace MITETOR.WebCommunity.Export.ViewModel.Interfaces
{
    /// <summary>
    /// The properties' collector for the custom properties views (for determiend communities).
    /// </summary>
    public interface IPropertyViewModel : IViewModel
	{
        /// <summary>
        /// Dictionary for surveyed properties.
        /// </summary>
        IDictionary<UploadProperty, string> PropertiesDictionary { get; }

        /// <summary>
        /// A flag which tells if all necessary properties were set.
        /// </summary>
        bool AreAllRequiredPropertiesSet { get; }
	}
}
