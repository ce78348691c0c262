/*
 * Holds the upload options a user picks for one community (keywords, a category, a language and a
 * privacy flag) and turns them into a map from UploadProperty to string. Category choices are
 * loaded once, on a thread-pool worker, the first time Categories is read. Meanwhile the
 * visibility properties switch the view between a progress indicator and the category list.
 * Language choices are requested from the provider on every read. Required-property checks rebuild
 * the map through PropertiesDictionary and test each listed property against it.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using MITETOR.Utils.Client.Interface;
using MITETOR.Utils.Client.Abstract;
using MITETOR.WebCommunity.Export.ViewModel.Interfaces;
using System.Windows;
using System.Threading;
using MITETOR.WebCommunity.Core.Interfaces;
using MITETOR.WebCommunity.Core.Model.Data;

namespace MITETOR.WebCommunity.Export.ViewModel
{
  public class GenericPropertyViewModel : ViewModelBase, IPropertyViewModel
  {
    #region Private datamembers

    private string _keywords;
    private int _categoryIndex;
    private int _languageIndex;

    private IDictionary<string, string> _cachedCategories;
    private bool _categoriesEnabled;
    private bool _categoriesVisible;

    private string CommunityId { get; set; }
    private IWebCommunityInfoProvider WebCommunityInfoProvider { get; set; }
    #endregion

    #region Public properties

    #region IPropertyViewModel members

    public GenericPropertyViewModel(string communityId, IWebCommunityInfoProvider webCommunityInfoProvider)
    {
      CommunityId = communityId;
      WebCommunityInfoProvider = webCommunityInfoProvider;
      RequiredProperties = new List<UploadProperty>();
      // Categories start enabled so the control is usable before the background fetch finishes;
      // the private setter later turns them off if the fetched set is empty.
      _categoriesEnabled = true;
    }

    public IList<UploadProperty> RequiredProperties { get; set; }

    public Visibility AreCategoriesVisible
    {
      get
      {
        // The worker raises the flag after it stores the fetched categories, and a non-empty cache
        // also counts, so the list shows as soon as entries exist.
        if (_categoriesVisible
          || (_cachedCategories != null && _cachedCategories.Count > 0))
        {
          return Visibility.Visible;
        }

        return Visibility.Hidden;
      }
    }

    public Visibility IsProgressIndicatorVisible
    {
      get
      {
        // This is the exact inverse of AreCategoriesVisible: the indicator shows only while the
        // categories are hidden.
        if (AreCategoriesVisible == Visibility.Hidden)
        {
          return Visibility.Visible;
        }

        return Visibility.Hidden;
      }
    }

    public bool AreCategoriesEnabled
    {
      get
      {
        return _categoriesEnabled;
      }
      set
      {
        if (_categoriesEnabled == value) return;
        _categoriesEnabled = value;
        OnPropertyChanged("AreCategoriesEnabled");
      }
    }

    public IDictionary<string, string> Categories
    {
      get
      {
        // The empty placeholder assigned below makes later reads skip this branch, so only the
        // first read queues a fetch; the worker replaces the placeholder when it assigns through
        // the private setter.
        if (_cachedCategories == null)
        {
          // Using ThreadPool.QueueUserWorkItem to fetch the Categories asynchronously (so it will not block the UI)
          ThreadPool.QueueUserWorkItem(x =>
            {
              WebCommunityInfoProvider.SetCommunity(CommunityId);
              Categories = WebCommunityInfoProvider.SupportedCategories;
              _categoriesVisible = true;
            }
          );

          // This initializes the data member to an empty dictionary, so the UI can receive it while it is
          // being fetched via ThreadPool.QueueUserWorkItem().
          _cachedCategories = new Dictionary<string, string>();
        }

        return _cachedCategories;
      }
      private set
      {
        _cachedCategories = value;
        // Raising the visibility notifications here lets bound views recompute
        // AreCategoriesVisible and IsProgressIndicatorVisible from the new cache.
        AreCategoriesEnabled = _cachedCategories.Count > 0;
        OnPropertyChanged("Categories");
        OnPropertyChanged("AreCategoriesVisible");
        OnPropertyChanged("IsProgressIndicatorVisible");
      }
    }

    public IDictionary<string, string> Languages
    {
      get
      {
        // The provider is pointed at this community before every read, because the same provider
        // also serves the Categories fetch.
        WebCommunityInfoProvider.SetCommunity(CommunityId);
        return WebCommunityInfoProvider.SupportedLanguages;
      }
    }

    public bool Privacy { get; set; }
    
    public string Keywords
    {
      get
      {
        return _keywords;
      }
      set
      {
        if (_keywords == value) return;
        _keywords = value;
        OnPropertyChanged("Keywords");
      }
    }

    public int CategoryIndex
    {
      get
      {
        return _categoryIndex;
      }
      set
      {
        if (_categoryIndex == value) return;
        _categoryIndex = value;
        OnPropertyChanged("CategoryIndex");
      }
    }

    public int LanguageIndex
    {
      get
      {
        return _languageIndex;
      }
      set
      {
        if (_languageIndex == value) return;
        _languageIndex = value;
        OnPropertyChanged("LanguageIndex");
      }
    }

    public IDictionary<UploadProperty, string> PropertiesDictionary
    {
      get
      {
        Dictionary<UploadProperty, string> pds = new Dictionary<UploadProperty, string>();

        if (!string.IsNullOrEmpty(Keywords))
        {
          pds[UploadProperty.Keywords] = Keywords;
        }

        // Checking the field first keeps this getter from starting the fetch. Keys are taken in
        // dictionary enumeration order; with three categories, CategoryIndex 2 picks the third
        // key, while 3 adds no category entry at all.
        if (_cachedCategories != null && Categories.Keys.ToList().Count > CategoryIndex)
        {
          pds[UploadProperty.Category] = Categories.Keys.ToList()[CategoryIndex];
        }

        // Every read of Languages calls the provider again, so this block queries it twice.
        if (Languages.Keys.ToList().Count > LanguageIndex)
        {
          pds[UploadProperty.Language] = Languages.Keys.ToList()[LanguageIndex];
        }

        if (Privacy)
        {
          // Privacy is written only when it is true; false leaves the key absent.
          pds[UploadProperty.Privacy] = "1";
        }

        return pds;
      }
    }

    public bool AreAllRequiredPropertiesSet
    {
      get
      {
        // There are no required properties, so by definition, they are all set
        if (RequiredProperties.Count == 0)
          return true;

        // There is at least one required property, check them all
        foreach (UploadProperty prop in RequiredProperties)
        {
          // There is at least one property that has not been set
          if (!IsPropertySet(prop))
            return false;
        }
        // All required properties have been set
        return true;
      }
    }

    #endregion

    #endregion

    #region Private members

    /// <summary>
    /// PropertiesDictionary builds a new map on every call, so checking N required properties
    /// builds it N times. A value passes only if it is present and at least two characters long:
    /// "ab" passes and "a" does not.
    /// </summary>
    private bool IsPropertySet(UploadProperty property)
    {
      IDictionary<UploadProperty, string> dict = PropertiesDictionary;

      // This property has not been set at all
      if (!dict.ContainsKey(property))
        return false;

      // This property has not been set at all
      if (string.IsNullOrEmpty(dict[property]))
        return false;

      // This property is set to be empty (i.e '')
      if (dict[property].Length <= 1)
        return false;

      // All checks passed, the property is set
      return true;
    }

    #endregion
  }
}
