// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// TranscoderOptions: the options of a job, of an item or of a job's progress in the plain engine, each found
// by its id. Each option keeps what is read back from it (the audio-only choice and the watermark's place are
// not: the engine writes the bytes as they are); the sizes are those of the bytes the item stands for (the
// engine compresses nothing), and the video analysis finds nothing to correct (no interlacing, no borders).
using System;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace NMTTranscoderLib
{
    internal class TranscoderOptions : INMTranscoderOptions, INMTranscoderOptionUseItem, INMTranscoderOptionGenericProfile,
        INMTranscoderOptionSetOutputFileName, INMTranscoderOptionRange, INMTranscoderOptionCallbackRegistry,
        INMTranscoderProgressOptionErrorReport, INMTranscoderOptionEstimatedOutputSize, INMTranscoderOptionVideoAnalysisResult,
        INMTranscoderOptionAudioOnly, INMTranscoderOptionSetOrder, INMTranscoderOptionWatermark, INMTranscoderOptionCrop,
        INMTranscoderOptionDisableStrategy, INMTranscoderOptionReducibility, INMTranscoderOptionSerialization
    {
        private const string UseItemId = "NMT.Option.UseItem..{CC15DC07-B626-4ee8-892C-9B5819C304DA}";
        private const string GenericProfileId = "NMT.Option.GenericProfile..{0C4FC8A3-7271-4791-99D7-197377058D9D}";
        private const string SetOutputFileNameId = "NMT.Option.SetOutputFileName..{9A3EF1F8-2EE8-4217-A8F4-DF89A4F4D26A}";
        private const string RangeId = "NMT.Option.Range..{90A21290-3F23-4786-A246-3D4C8E64AB30}";
        private const string CallbackRegistryId = "NMT.Option.CallbackRegistry..{14D14527-AE75-4DC2-ABC0-08B0FAC0DED7}";
        private const string ErrorReportId = "NMT.Option.Error.Report..{B009C759-BB1F-4619-918D-8EC4B6532A24}";
        private const string EstimateSizeId = "NMT.Option.EstimateSize..{F786BA81-ECA2-4a9e-BE25-5922AC495FFB}";
        private const string VideoAnalysisResultId = "NMT.Option.VideoAnalysisResult..{E4D4EFB9-5831-45FF-B2FD-EE109CD8572D}";
        private const string AudioOnlyId = "NMT.Option.Audio.Only..{17DCF920-C6D3-458B-8DDC-61B5DD73B293}";
        private const string SetOrderId = "NMT.Option.SetOrder..{06AE771C-C052-47F4-A437-2A2BF92359DA}";
        private const string WatermarkId = "NMT.Option.Watermark..{C6D06343-CA24-4817-A7F5-B688CCBC4A5F}";
        private const string CropId = "NMT.Option.Crop..{7CC64DC8-AA47-4825-9231-72CAD6B82E2A}";
        private const string DisableStrategyId = "NMT.Option.DisableStrategy..{7EF2E3D6-704F-4EA7-B237-3592E4E086CB}";
        private const string ReducibilityId = "NMT.Option.Reducibility..{E238BA44-E189-4D38-9C36-EFB0FADA198B}";
        private const string SerializationId = "NMT.Option.Serialization..{689DEBDB-2DDF-45E3-85B6-E3197C122BD7}";

        internal static readonly string[] TranscoderOptionIds = { CallbackRegistryId, GenericProfileId, SerializationId };
        internal static readonly string[] ProgressOptionIds = { ErrorReportId };
        internal static readonly string[] ItemOptionIds =
        {
            UseItemId, GenericProfileId, SetOutputFileNameId, RangeId, CallbackRegistryId, EstimateSizeId, VideoAnalysisResultId,
            AudioOnlyId, SetOrderId, WatermarkId, CropId, DisableStrategyId, ReducibilityId
        };

        private readonly Transcoder _transcoder;
        private readonly TranscoderItem _item;
        private readonly string[] _ids;
        private NMT_OPTION_USEITEM_STATE _useItem = NMT_OPTION_USEITEM_STATE.NMT_OPTION_USEITEM_STATE_ON;
        private long _rangeStart;
        private long _rangeEnd = -1;
        private int _cropTop, _cropLeft, _cropBottom, _cropRight;
        private int _order;
        private NMT_DisableStrategy _disableStrategy;

        /// <summary>
        /// The options with the ids of the job, of the item (null for the job's own or its progress's
        /// options).
        /// </summary>
        public TranscoderOptions(Transcoder transcoder, TranscoderItem item, string[] ids)
        {
            _transcoder = transcoder;
            _item = item;
            _ids = ids;
            Reducibility = 1;
        }

        internal string OutputFileName { get; private set; }

        public object GetOption(string optionId)
        {
            return Array.IndexOf(_ids, optionId) >= 0 ? this : null;
        }

        public int GetOptionCount()
        {
            return _ids.Length;
        }

        public string GetOptionId(int index)
        {
            if (index < 0 || index >= _ids.Length)
            {
                throw EngineError.InvalidArgument("There is no option " + index + ".");
            }
            return _ids[index];
        }

        public NMT_OPTION_USEITEM_STATE GetUseItem()
        {
            return _useItem;
        }

        public void SetUseItem(NMT_OPTION_USEITEM_STATE state)
        {
            _useItem = state;
        }

        public INMTranscoderProfileGeneric Profile { get; set; }

        public void SetFileName(string fileName, bool autoExtend)
        {
            OutputFileName = fileName;
        }

        /// <summary>
        /// The range in 100 ns units; an end of -1 is the end of the item.
        /// </summary>
        public void GetRange(out long start, out long end)
        {
            start = _rangeStart;
            end = _rangeEnd;
        }

        public void SetRange(long start, long end)
        {
            _rangeStart = start;
            _rangeEnd = end;
        }

        public int Register(object callback)
        {
            lock (_transcoder.Callbacks)
            {
                int cookie = _transcoder.Callbacks.Count == 0 ? 1 : System.Linq.Enumerable.Max(_transcoder.Callbacks.Keys) + 1;
                _transcoder.Callbacks[cookie] = callback;
                return cookie;
            }
        }

        public void Unregister(int cookie)
        {
            lock (_transcoder.Callbacks)
            {
                _transcoder.Callbacks.Remove(cookie);
            }
        }

        public NMT_ErrorCode GetErrorCode()
        {
            return _transcoder.Progress.Error;
        }

        public long GetEstimatedOutputSize()
        {
            return _item == null ? 0 : _item.Size(true);
        }

        public bool IsInterlaced
        {
            get { return false; }
        }

        public bool IsTelecined
        {
            get { return false; }
        }

        public bool IsTopFieldFirst
        {
            get { return false; }
        }

        public int CropLeft
        {
            get { return 0; }
        }

        public int CropTop
        {
            get { return 0; }
        }

        public int CropRight
        {
            get { return 0; }
        }

        public int CropBottom
        {
            get { return 0; }
        }

        public void SetAudioOnly(bool audioOnly)
        {
        }

        public int GetOrderNumber()
        {
            return _order;
        }

        public void SetOrderNumber(int order)
        {
            _order = order;
        }

        public bool Enabled { get; set; }

        public IStream Bitmap { get; set; }

        public void put_Position(int x, int y, int width, int height)
        {
        }

        public void GetCropRect(out int top, out int left, out int bottom, out int right)
        {
            top = _cropTop;
            left = _cropLeft;
            bottom = _cropBottom;
            right = _cropRight;
        }

        public void SetCropRect(int top, int left, int bottom, int right)
        {
            _cropTop = top;
            _cropLeft = left;
            _cropBottom = bottom;
            _cropRight = right;
        }

        /// <summary>
        /// The strategy applied to the item or, when none is, to the nearest item above it: a left-out
        /// item leaves out what it holds.
        /// </summary>
        public NMT_DisableStrategy CurrentDisableStrategy
        {
            get
            {
                return _disableStrategy != NMT_DisableStrategy.DISABLESTRATEGY_None || _item == null || _item.Parent == null
                    ? _disableStrategy
                    : _item.Parent.Options.CurrentDisableStrategy;
            }
        }

        public void RemoveDisableStrategy()
        {
            _disableStrategy = NMT_DisableStrategy.DISABLESTRATEGY_None;
        }

        public void ApplyDelete()
        {
            _disableStrategy = NMT_DisableStrategy.DISABLESTRATEGY_Delete;
        }

        public void ApplyPicture(int width, int height, int stride, byte[] data)
        {
            _disableStrategy = NMT_DisableStrategy.DISABLESTRATEGY_Picture;
        }

        /// <summary>
        /// The engine does not compress: the quality can be neither lowered nor raised.
        /// </summary>
        public void GetReducibilityRange(out double minQuality, out double maxQuality, out double currentQuality)
        {
            minQuality = maxQuality = 1;
            currentQuality = Reducibility;
        }

        public long OriginalSize
        {
            get { return _item == null ? 0 : _item.Size(false); }
        }

        public long CompressedSize
        {
            get { return _item == null ? 0 : _item.Size(true); }
        }

        public double Reducibility { get; set; }

        /// <summary>
        /// The analysis state of the plain engine is only what it read: the kind and source of the job.
        /// </summary>
        public void Serialize(IStream stream, string serializationType)
        {
            var data = Encoding.UTF8.GetBytes(serializationType + "\n" + _transcoder.Id + "\n" + _transcoder.Source.Description);
            stream.Write(data, data.Length, IntPtr.Zero);
        }

        public void Deserialize(IStream stream, string serializationType)
        {
            var buffer = new byte[4096];
            stream.Read(buffer, buffer.Length, IntPtr.Zero);
        }
    }
}
