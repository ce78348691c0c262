/*
 * Loads a XAML ResourceDictionary from a relative or absolute URI once, at construction, and lets
 * subclasses read its entries by key.
 */
using System;
using System.Windows;

namespace MITETOR.Utils.Client.Tools
{
    public class ResourceProviderBase
    {
        #region Properties
        private ResourceDictionary _resource;
        protected ResourceDictionary Resource
        {
            get { return _resource;}
            set { _resource = value; }
        }
        #endregion
        
        // Default ctor
        public ResourceProviderBase(string resourceUri)
        {
            var uri = new Uri(resourceUri, UriKind.RelativeOrAbsolute);
            // The cast yields null when the loaded component is not a ResourceDictionary.
            Resource = Application.LoadComponent(uri) as ResourceDictionary;
        }
        
        // Methods
        protected object ValueForResourceKey(string key)
        {
            // A missing key gives null instead of an exception.
            return Resource.Contains(key) ? Resource[key] : null;
        }
    }
}
