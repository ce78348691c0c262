/*
 * Contract for one property shown as an editable or non-editable control, with a revoke command
 * and visibilities for WPF binding.
 */
using System.Windows.Input;
using System.Windows;
using MITETOR.Utils.Client.Interface;

namespace MITETOR.MetaDataWPF.ViewModel.Interfaces
{
	public interface IRevocablePropertyViewModel : IViewModel
    {
        object PropertyOwner { get; }
        Visibility EditableControlVisibility { get; }
        Visibility NonEditableControlVisibility { get; }
        /// <summary>
        /// Typed object, so callers cast to the property's concrete type.
        /// </summary>
        object InitialValue { get; set; }
        object Value { get; set; }
        Visibility RevokeVisibility { get; set; }
        bool IsEditable { get; set; }
        bool ForceNonEditable { get; set; }
        ICommand RevokeCommand { get; }
        void Refresh();  // Get the latest values from the data
    }
}
