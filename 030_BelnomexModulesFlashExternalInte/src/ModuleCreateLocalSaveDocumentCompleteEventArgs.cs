using System;

namespace Belnomex.Modules.Flash.ExternalInterface
{
	public class ModuleCreateLocalSaveDocumentCompleteEventArgs : EventArgs
	{
		private readonly string _document;
		private readonly byte[] _thumbnail;

		internal static ModuleCreateLocalSaveDocumentCompleteEventArgs Create(string document, byte[] thumbnail)
		{
			return new ModuleCreateLocalSaveDocumentCompleteEventArgs(document, thumbnail);
		}

		/// <summary>
		/// The save document XML.
		/// </summary>
		public string Document
		{
			get { return _document; }
		}

		/// <summary>
		/// The PNG preview data.
		/// </summary>
		public byte[] Thumbnail
		{
			get { return _thumbnail; }
		}

		/// <summary>
		/// The array reference is kept as is, so a handler that changes its bytes changes what
		/// other handlers see. Either value may be null.
		/// </summary>
		private ModuleCreateLocalSaveDocumentCompleteEventArgs(string document, byte[] thumbnail)
		{
			_document = document;
			_thumbnail = thumbnail;
		}
	}
}
