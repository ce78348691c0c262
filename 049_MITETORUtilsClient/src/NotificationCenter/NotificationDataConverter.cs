/*
 * Builds an object of type T from notification data. It runs the public parameterless constructor
 * through reflection, then copies each dictionary entry whose key matches a public property name.
 * For example, data {"Count": 3} sets Count to 3 and leaves the other properties at their
 * defaults.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using MITETOR.Utils.Client.NotificationCenter.Interfaces;

namespace MITETOR.Utils.Client.NotificationCenter
{
    public class NotificationDataConverter : INotificationDataConverter
    {
        public T ConvertNotificationData<T>(IDictionary<string, object> data) where T : new()
        {
            T newObject = ConstructObject<T>();
            SetProperties<T>(newObject, data);
            return newObject;
        }

        private T ConstructObject<T>() where T:new()
        {
            T newObject;

            // An empty Type array selects the public parameterless constructor.
            ConstructorInfo ctor = typeof(T).GetConstructor(new Type[0]);
            newObject = (T)ctor.Invoke(null);
            return newObject;
        }

        private void SetProperties<T>(T obj, IDictionary<string, object> data)
        {
            PropertyInfo[] properties = typeof(T).GetProperties();
            foreach (PropertyInfo property in properties)
            {
                object propertyValue = ExtractData(property.Name, data);
                // A missing key and a null value are treated alike: the property keeps the value
                // the constructor gave it.
                if (propertyValue == null)
                    continue;
                // SetValue does not convert types, so each stored value must already be assignable
                // to its property.
                property.SetValue(obj, propertyValue, null);
            }
        }
        private object ExtractData(string key, IDictionary<string, object> data)
        {
            if (data.ContainsKey(key))
                return data[key];
            return null;
        }
    }
}
