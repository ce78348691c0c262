using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace DesktopClientLib.ServiceHttpClient
{
	/// <summary>
	/// Each ReadAs method consumes the body once: it closes the stream and sets the field to null,
	/// so only the first such call sees the content.
	/// </summary>
	public class ServiceResponseContent : IDisposable
	{
		private Stream responseStream;
		private bool isDisposed;
		internal ServiceResponseContent(Stream stream)
		{
			responseStream = stream;
		}
		~ServiceResponseContent()
		{
			Dispose(false);
		}
		#region Methods
		/// <summary>
		/// Returns the live stream without closing it; it is closed only by Dispose.
		/// </summary>
		public Stream Read()
		{
			return responseStream;
		}

		public string ReadAsString()
		{
			
			StreamReader streamReader = null;
			try
			{
				streamReader = new StreamReader(responseStream);
				return streamReader.ReadToEnd();
			}
			finally
			{
				if (streamReader != null)
					streamReader.Close();
				if (responseStream != null)
					responseStream.Close();
				// Clearing the field keeps Dispose from closing this stream again.
				responseStream = null;
			}
		}

		public T ReadAsXmlSerializable<T>()
		{
			// Any read or parse error is logged and then rethrown to the caller.
			T result = default(T);
			
			try
			{
				var serializer = new XmlSerializer(typeof(T));
				result = (T)serializer.Deserialize(responseStream);
				return result;
			}
			catch (Exception exp)
			{
				Trace.TraceError("ReadAsXmlSerializable error " + exp.Message);
				throw;
			}
			finally
			{
				if (responseStream != null)
					responseStream.Close();
				responseStream = null;
			}
			
		}

		public XElement ReadAsXElement()
		{
			XmlReader xmlReader = null;
			try
			{
				xmlReader = XmlReader.Create(responseStream);
				XElement root = XElement.Load(xmlReader);
				return root;
			}
			finally
			{
				if (xmlReader != null)
					xmlReader.Close();
				if (responseStream != null)
					responseStream.Close();
				responseStream = null;
			}
		}

		public XmlDocument ReadAsXmlDocument()
		{
			XmlReader xmlReader = null;
			try
			{
				xmlReader = XmlReader.Create(responseStream);
				XmlDocument document = new XmlDocument();
				document.Load(xmlReader);
				return document;
			}
			finally
			{
				if (xmlReader != null)
					xmlReader.Close();
				if (responseStream != null)
					responseStream.Close();
				responseStream = null;
			}
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Disposes the response stream
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// Take this object off the Finalization queue
			// to prevent finalization code for this object
			// from executing a second time.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposes the response stream
		/// </summary>
		/// <param name="disposing">determines if we are calling from the Dispose method or not</param>
		protected virtual void Dispose(bool disposing)
		{
			if (!isDisposed)
			{
				// On the finalizer path the stream is left alone.
				if (disposing)
				{
					// Dispose of the managed resources here
					if (responseStream != null)
					{
						responseStream.Close();
						responseStream = null;
					}
				}
			}
			isDisposed = true;
		}

		#endregion
	}
}
