/*
 * Models an object's metadata as one general property container plus an indexed list of per-stream
 * containers, with database info and extraction info attached. Streams can be appended, inserted
 * at an index or removed, and a whole metadata object can be combined into this one.
 */
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
  [GuidAttribute("6CA0ADD1-06E4-4B08-A399-FE5C250FD0B6")]
  [ComVisibleAttribute(true)]
  public interface IObjectMetadata
  {
    #region container

    IPropertyContainer GeneralMetadata { get; }
    int StreamCount { get; }
    IPropertyContainer GetStreamMetadata(int streamNumber);
    bool HasStreamMetadata();
    void AppendStream(IPropertyContainer container);
    void InsertStream(IPropertyContainer streamContainer, int index);
    void RemoveStream(int index);

    #endregion ocntainer

    #region database info

    /// <summary>
    /// Both infos can only be read here; AdoptDatabaseInfo is the only member on this contract that
    /// takes database info as input.
    /// </summary>
    IMediaObjectDatabaseInfo DatabaseInfo { get; }
    IMediaObjectExtractionInfo ExtractionInfo { get; }
    #endregion database info

    void Combine(IObjectMetadata second);
    void AdoptDatabaseInfo(IMediaObjectDatabaseInfo databaseInfo);
    bool IsEmpty { get; }
    bool HasProperty(IPropertyKey key);
  };
}
