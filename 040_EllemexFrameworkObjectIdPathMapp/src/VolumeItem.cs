namespace Ellemex.Framework.ObjectIdPathMapper
{
    /// <summary>
    /// One stored volume row: its identifier and its serialized volume descriptor.
    /// </summary>
    internal class VolumeItem
    {
        public long VolumeId { get; set; }

        public string VolumeDescriptor { get; set; }
    }
}
