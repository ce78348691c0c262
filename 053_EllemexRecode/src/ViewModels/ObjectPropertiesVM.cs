/*
 * Builds a list of an object's public instance properties with their current values and keeps each
 * value current when the object reports changes. ObjectPropertiesVM walks the object's type and
 * its base types, creating one ObjectProperty per distinct name. If the object implements
 * INotifyPropertyChanged, it re-reads the matching ObjectProperty on each change. ObjectProperty
 * reads its value through reflection and turns a failing read into the exception itself.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;

using Ellemex.Recode.Helper;

namespace Ellemex.Recode.ViewModels
{
    #region ObjectProperty
        public class ObjectPropertiesVM : NotifyPropertyBase
        {
           Dictionary<string,ObjectProperty> _properties = new Dictionary<string,ObjectProperty>();  
     
            public ObjectPropertiesVM(object obj)
            {
                // Types are scanned from the runtime type up to object. The key check keeps the
                // first property seen for each name, so a name returned again for a base type is
                // skipped. The recorded Type is the type being scanned when the name was first
                // seen.
                for (Type typeObj = obj.GetType(); typeObj != null; typeObj = typeObj.BaseType)
                {
               
                    PropertyInfo[] propertyInfos = typeObj.GetProperties(BindingFlags.Instance | BindingFlags.Public);
                    foreach (PropertyInfo propertyInfo in propertyInfos)
                    {
                        if (!_properties.ContainsKey(propertyInfo.Name))
                        {
                            _properties.Add(propertyInfo.Name, new ObjectProperty(obj,typeObj,propertyInfo));
                        }
                    }
                }
                if (obj is INotifyPropertyChanged)
                {
                    (obj as INotifyPropertyChanged).PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
                }
              
            }

            void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                ObjectProperty property = null;
                // A null name, or a name not in the dictionary, is ignored; a known name re-reads
                // only that property.
                if (e.PropertyName != null && _properties.TryGetValue(e.PropertyName, out property))
                {
                    property.UpdateValue();

                }
              
            }

            public IEnumerable<ObjectProperty> Properties
            {
                get
                {
                    return _properties.Values;
                }
            }
            
        }

        public class ObjectProperty : NotifyPropertyBase
        {
            object _item;
            PropertyInfo _propertyInfo;
            object _value;
            public ObjectProperty(object item,Type type, PropertyInfo propertyInfo)
            {
                _item = item;
                _propertyInfo = propertyInfo;
                Name = propertyInfo.Name;
                Type = type;
                UpdateValue();

            }
            public void UpdateValue()
            {
                // A getter that throws, or a property that needs index arguments, leaves the
                // caught exception as Value instead of letting it reach the constructor or the
                // change handler.
                try
                {
                    Value = _propertyInfo.GetValue(_item, null);
                    
                }
                catch(Exception exp)
                {
                    Value = exp;
                }
               
            }
            
            public Type Type
            {
                get;
                protected set;
            }
            public string Name
            {
                get;
                protected set;
            }
            
            public object Value
            {
                get
                {
                    return _value;
                }
                // Every set raises the Value notification, even when re-reading returns the same
                // value.
                set
                {
                    _value = value;
                    OnPropertyChanged("Value");
                }
            }
        }
        #endregion
}
