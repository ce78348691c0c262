/*
 * Converts between .NET values and the XML strings of the Flash ExternalInterface protocol.
 * EncodeInvoke and EncodeResult write through WriteValue into a fragment writer with no XML
 * declaration. DecodeInvoke and DecodeResult parse with XmlDocument and map each value element
 * back through ReadValue, and ReadPropertyValue unwraps the property elements of arrays and
 * objects. The round trip is not exact: numbers return as double, dictionaries as Hashtable with
 * string keys, other enumerables as ArrayList, and dates in local time.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace Belnomex.Modules.Flash.ExternalInterface
{
	/// <summary>
	/// Encodes and decodes the XML of the Flash ExternalInterface protocol:
	/// &lt;invoke name="f" returntype="xml"&gt;&lt;arguments&gt;...&lt;/arguments&gt;&lt;/invoke&gt;,
	/// with values written as &lt;string&gt;, &lt;number&gt;, &lt;true/&gt;, &lt;false/&gt;, &lt;null/&gt;,
	/// &lt;undefined/&gt;, &lt;date&gt;, &lt;array&gt; and &lt;object&gt; of &lt;property id="..."&gt;.
	/// </summary>
	internal static class ExternalInterfaceSerializer
	{
		/// <summary>
		/// Encodes a call of the named module function.
		/// </summary>
		public static string EncodeInvoke(string functionName, object[] arguments)
		{
			StringBuilder builder = new StringBuilder();
			// The using disposes the writer, which flushes it into builder before ToString reads
			// it.
			using (XmlWriter writer = CreateWriter(builder))
			{
				writer.WriteStartElement("invoke");
				writer.WriteAttributeString("name", functionName);
				writer.WriteAttributeString("returntype", "xml");
				// Written even when there are no arguments, giving an empty arguments element.
				writer.WriteStartElement("arguments");
				if (arguments != null)
				{
					foreach (object argument in arguments)
					{
						WriteValue(writer, argument);
					}
				}
				// The first call closes arguments and the second closes invoke.
				writer.WriteEndElement();
				writer.WriteEndElement();
			}

			return builder.ToString();
		}

		/// <summary>
		/// Encodes the value returned to the module for one of its calls.
		/// </summary>
		public static string EncodeResult(object result)
		{
			StringBuilder builder = new StringBuilder();
			using (XmlWriter writer = CreateWriter(builder))
			{
				// A null result is written as a null element, not as empty text.
				WriteValue(writer, result);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Decodes the value a module function returned: a string, a double, a bool, a DateTime,
		/// an ArrayList for an array, a Hashtable for an object, or null (also for an empty
		/// result).
		/// </summary>
		public static object DecodeResult(string result)
		{
			if (string.IsNullOrEmpty(result))
			{
				return null;
			}

			XmlDocument document = new XmlDocument();
			// Malformed XML throws XmlException, which is not caught here.
			document.LoadXml(result);

			return ReadValue(document.DocumentElement);
		}

		/// <summary>
		/// Decodes a call the module makes to the host.
		/// </summary>
		public static ExternalInterfaceCall DecodeInvoke(string request)
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml(request);

			XmlElement invoke = document.DocumentElement;
			ArrayList arguments = new ArrayList();
			// The indexer finds the first child element with that name. If there is none, the call
			// has no arguments.
			XmlElement argumentsElement = invoke["arguments"];
			if (argumentsElement != null)
			{
				foreach (XmlNode node in argumentsElement.ChildNodes)
				{
					// Skips whitespace and other non-element nodes, so argument indexes match
					// element positions.
					if (node is XmlElement)
					{
						arguments.Add(ReadValue((XmlElement)node));
					}
				}
			}

			return new ExternalInterfaceCall(invoke.GetAttribute("name"), arguments);
		}

		private static XmlWriter CreateWriter(StringBuilder builder)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = true;
			// Fragment level applies no document rules, so the output is just the value elements.
			settings.ConformanceLevel = ConformanceLevel.Fragment;

			// The StringWriter appends straight into the caller's builder.
			return XmlWriter.Create(new StringWriter(builder, CultureInfo.InvariantCulture), settings);
		}

		private static void WriteValue(XmlWriter writer, object value)
		{
			if (value == null)
			{
				writer.WriteElementString("null", null);
			}
			else if (value is string)
			{
				writer.WriteElementString("string", (string)value);
			}
			else if (value is bool)
			{
				// Booleans become empty elements named after their value, so true is written as a
				// true element.
				writer.WriteElementString((bool)value ? "true" : "false", null);
			}
			else if (value is DateTime)
			{
				// Milliseconds since the Unix epoch in UTC; 1970-01-02 00:00 UTC gives 86400000.
				// ToUniversalTime treats Unspecified kind as local.
				double milliseconds = (((DateTime)value).ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
				writer.WriteElementString("date", milliseconds.ToString("R", CultureInfo.InvariantCulture));
			}
			else if (value is IConvertible && !(value is char) && !(value is Enum))
			{
				// Any other IConvertible, such as int or decimal, goes out as a double: 3 gives
				// "3" and 0.1m gives "0.1". Char and enums are excluded here, so they reach the
				// string branch at the end.
				writer.WriteElementString("number", Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
			}
			else if (value is IDictionary)
			{
				// Tested before IEnumerable because dictionaries are also enumerable. Keys become
				// id attributes through invariant string conversion.
				writer.WriteStartElement("object");
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					writer.WriteStartElement("property");
					writer.WriteAttributeString("id", Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
					WriteValue(writer, entry.Value);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			else if (value is IEnumerable)
			{
				// Ids run 0, 1, 2 in enumeration order. Strings never get here because the string
				// branch catches them first.
				writer.WriteStartElement("array");
				int index = 0;
				foreach (object item in (IEnumerable)value)
				{
					writer.WriteStartElement("property");
					writer.WriteAttributeString("id", index.ToString(CultureInfo.InvariantCulture));
					WriteValue(writer, item);
					writer.WriteEndElement();
					index++;
				}
				writer.WriteEndElement();
			}
			else
			{
				// Everything else, such as a char or an enum, is sent as its invariant string
				// form.
				writer.WriteElementString("string", Convert.ToString(value, CultureInfo.InvariantCulture));
			}
		}

		private static object ReadValue(XmlElement element)
		{
			// Element names are matched case-sensitively.
			switch (element.Name)
			{
				case "string":
					return element.InnerText;

				case "number":
					// Text that is not a number throws FormatException.
					return double.Parse(element.InnerText, NumberStyles.Float, CultureInfo.InvariantCulture);

				case "true":
					return true;

				case "false":
					return false;

				case "date":
					// Reverses the date encoding: epoch milliseconds are added in UTC and then
					// converted, so the result has Kind Local.
					return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(double.Parse(element.InnerText, NumberStyles.Float, CultureInfo.InvariantCulture)).ToLocalTime();

				case "array":
					{
						ArrayList list = new ArrayList();
						// Ids are not read; items are appended in document order, so gaps or
						// out-of-order ids are not kept.
						foreach (XmlElement property in element.SelectNodes("property"))
						{
							list.Add(ReadPropertyValue(property));
						}
						return list;
					}

				case "object":
					{
						Hashtable table = new Hashtable();
						foreach (XmlElement property in element.SelectNodes("property"))
						{
							// A repeated id keeps its last value.
							table[property.GetAttribute("id")] = ReadPropertyValue(property);
						}
						return table;
					}

				default:
					// null, undefined and anything unknown.
					return null;
			}
		}

		/// <summary>
		/// Returns the value of the first child element. A property that is empty or holds only
		/// text gives null.
		/// </summary>
		private static object ReadPropertyValue(XmlElement property)
		{
			foreach (XmlNode node in property.ChildNodes)
			{
				if (node is XmlElement)
				{
					return ReadValue((XmlElement)node);
				}
			}

			return null;
		}
	}
}
