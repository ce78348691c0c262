using NMCoFoundationLib;

namespace MITETOR.MetaDataWPF.IO
{
	public partial class MetaDataAccessor
	{
		/// <summary>
		/// Writes a byte array (such as the JPEG of the cover art) into the container as a bytes
		/// value; a value that is not a non-empty byte array throws, which SetMetadata swallows.
		/// </summary>
		private void SetBytes(object value, string metadataIdentifier)
		{
			byte[] data = (byte[])value;
			INMCFPropertyValueBytes bytes = new NMCFPropertyValueBytesClass();
			bytes.Set(data.Length, ref data[0]);
			this.PropertyContainer.SetProperty(metadataIdentifier, bytes);
		}
	}
}
