/*
 * Exposes one ICommunity to a view as an id, a display name and a logo, reading each value from
 * the community on every get.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using MITETOR.Utils.Client.Interface;
using MITETOR.Utils.Client.Abstract;
using MITETOR.WebCommunity.Export.ViewModel.Interfaces;
using MITETOR.WebCommunity.Core.Interfaces;

namespace MITETOR.WebCommunity.Export.ViewModel
{
  public class ProviderViewModel : ViewModelBase, IProviderViewModel
  {
    #region Public properties

    #region IProviderViewModel Members

    public ProviderViewModel(ICommunity community)
    {
      Community = community;
    }

    public string Id
    {
      get
      {
        return Community.Id;
      }
    }

    public string Name
    {
      get
      {
        return Community.FriendlyName;
      }
    }

    public BitmapFrame Logo
    {
      get
      {
        return Community.Logo;
      }
    }
    #endregion

    #region Private properties

    /// <summary>
    /// Set once in the constructor; all three public properties read through it.
    /// </summary>
    private ICommunity Community { get; set; }
    #endregion

    #endregion
  }
}
