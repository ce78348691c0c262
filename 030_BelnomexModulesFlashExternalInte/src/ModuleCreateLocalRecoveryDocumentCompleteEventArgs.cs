/*
 * Event data that wraps a document string in a project reader chosen by ProjectReaderFactory; the
 * reader is built once, in the private constructor, when the internal Create factory runs.
 */
using System;
using Belnomex.Modules.Flash.ExternalInterface.Readers;

namespace Belnomex.Modules.Flash.ExternalInterface
{
	public class ModuleCreateLocalRecoveryDocumentCompleteEventArgs : EventArgs
	{
		private readonly IProjectReader _projectReader;

		internal static ModuleCreateLocalRecoveryDocumentCompleteEventArgs Create(string document)
		{
			return new ModuleCreateLocalRecoveryDocumentCompleteEventArgs(document);
		}

		[System.CLSCompliant(false)]
		public IProjectReader ProjectReader
		{
			get { return _projectReader; }
		}

		private ModuleCreateLocalRecoveryDocumentCompleteEventArgs(string document)
		{
			_projectReader = ProjectReaderFactory.Create(document);
		}
	}
}
