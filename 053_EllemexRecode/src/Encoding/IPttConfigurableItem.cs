/*
 * An item that raises property-change notifications and exposes a transcoder item configurator
 * through PttConfigurator.
 */
using System.ComponentModel;

namespace Ellemex.Recode.Encoding
{
    public interface IPttConfigurableItem : Ellemex.Recode.CommonContracts.IItem, INotifyPropertyChanged
    {
        NMTTranscoderLib.INMTranscoderItemConfigurator PttConfigurator { get; }
    }
}
