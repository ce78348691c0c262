/*
 * Builds a URL query string by appending escaped key=value pairs joined with &, turning bools,
 * numbers and XML-serializable objects into text first.
 */
using System;
using System.Xml.Serialization;
using System.IO;

namespace DesktopClientLib.ServiceHttpClient
{
    public class ServiceQueryParams
    {
        private String query = "";

        public ServiceQueryParams()
        {
        }

        /// <summary>
        /// Null values are skipped, so the key is left out. Example: Add("title","a b") then
        /// Add("icons",true) gives title=a%20b&amp;icons=true.
        /// </summary>
        public void Add(String key, String value)
        {
            if (value != null)
            {
                if (query.Length > 0)
                {
                    query += "&";
                }
                query = query + Uri.EscapeDataString(key) + "=" + Uri.EscapeDataString(value);
            }
        }

        public void Add(String key, bool value)
        {
            Add(key, value ? "true" : "false");
        }

        public void Add(String key, int value)
        {
            Add(key, value.ToString());
        }

        public void Add(String key, long value)
        {
            Add(key, value.ToString());
        }

        /// <summary>
        /// Serializes value to an XML string with an XmlSerializer for T, then escapes the whole
        /// string as one value; a null value is skipped.
        /// </summary>
        public void Add<T>(String key, T value)
        {
            if (value != null)
            {
                StringWriter sw = new StringWriter();
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(sw, value);
                Add(key, sw.ToString());
            }
        }

        public String getQueryString()
        {
            return query;
        }
    }
}
