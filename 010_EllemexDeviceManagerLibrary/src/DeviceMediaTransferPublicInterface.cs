/*
 * Plain data holders used by the device media transfer API: manufacturer query results, device
 * model details, transcoder selection, media and profile descriptions, and device identifiers.
 * Most values are fixed by constructors through private setters; TranscoderInfo and MediaInfo also
 * expose public setters.
 */
using System.Collections.Generic;
using NeDevDBLib;

namespace Ellemex.DeviceManagerLibrary
{
    /// <summary>
    /// Stores the three lists exactly as passed, without copying or null checks, so callers see and
    /// share the same list instances.
    /// </summary>
    public class QueryManufacturersResult
    {
        private IList<string> manufacturerList;
        private IList<KeyValuePair<string, string>> manufacturerModelList;
        private IList<KeyValuePair<string, DeviceModelInfo>> modelInfoList;

        public IList<string> ManufacturerList
        {
            get { return manufacturerList; }
        }
        public IList<KeyValuePair<string, string>> ManufacturerModelList
        {
            get { return manufacturerModelList; }
        }
        public IList<KeyValuePair<string, DeviceModelInfo>> ModelInfoList
        {
            get { return modelInfoList; }
        }

        public QueryManufacturersResult(
            IList<string> manufacturerList, 
            IList<KeyValuePair<string, string>> manufacturerModelList,
            IList<KeyValuePair<string, DeviceModelInfo>> modelInfoList)
        {
            this.manufacturerList = manufacturerList;
            this.manufacturerModelList = manufacturerModelList;
            this.modelInfoList = modelInfoList;
        }
    }

    /// <summary>
    /// Associates a model's id, name and type with its device-database lookup; none of these can be
    /// changed from outside after construction.
    /// </summary>
    public class DeviceModelInfo
    {
        public string ModelId { get; private set; }
        public string ModelName { get; private set; }
        public string ModelType { get; private set; }
        public INeDevDBValuesLookup DeviceProfile { get; private set; }

        public DeviceModelInfo(string modelId, string modelName, string modelType, INeDevDBValuesLookup deviceProfile)
        {
            ModelId = modelId;
            ModelName = modelName;
            ModelType = modelType;
            DeviceProfile = deviceProfile;
        }
    }

    /// <summary>
    /// The parameterless constructor leaves DestinationFileExtension and ProfileType null, because
    /// only the three-argument constructor can set them. No constructor sets SourceFileExtension.
    /// </summary>
    public class TranscoderInfo
    {
        public string SourceFileExtension { get; set; }
        public string DestinationFileExtension { get; private set; }
        public string ProfileType { get; private set; }
        public NMTTranscoderLib.INMTranscoderProfile TranscoderProfile { get; set; }

        public TranscoderInfo()
        {
        }

        public TranscoderInfo(string extension, string profileType, NMTTranscoderLib.INMTranscoderProfile profile)
        {
            DestinationFileExtension = extension;
            ProfileType = profileType;
            TranscoderProfile = profile;
        }
    }

    /// <summary>
    /// Wraps a single device-database media type, which stays publicly settable.
    /// </summary>
    public class MediaInfo
    {
        public NeDevDBProfileMediaType ProfileMediaType { get; set; }

        public MediaInfo(NeDevDBProfileMediaType mediaType)
        {
            ProfileMediaType = mediaType;
        }
    }

    /// <summary>
    /// The constructor takes the profile type first and the model id last, an order that differs
    /// from the property order.
    /// </summary>
    public class ProfileInfo
    {
        public string ModelId { get; private set; }
        public string DeviceTypeId { get; private set; }
        public string DeviceTypeValue { get; private set; }
        public NeDevDBProfileType ProfileType { get; private set; }
        public MediaInfo ProfileMediaInfo { get; private set; }

        public ProfileInfo(NeDevDBProfileType profileType, string deviceTypeId, string deviceTypeValue, MediaInfo mediaInfo, string modelId)
        {
            DeviceTypeId = deviceTypeId;
            DeviceTypeValue = deviceTypeValue;
            ProfileType = profileType;
            ProfileMediaInfo = mediaInfo;
            ModelId = modelId;
        }
    }

    /// <summary>
    /// Pairs an identifier type with its value; both are set only by the constructor.
    /// </summary>
    public class DeviceIdentifierInfo
    {
        public string IdentifierType { get; private set; }
        public string IdentifierValue { get; private set; }

        public DeviceIdentifierInfo(string identifierType, string identifierTValue)
        {
            IdentifierType = identifierType;
            IdentifierValue = identifierTValue;
        }
    }

}
