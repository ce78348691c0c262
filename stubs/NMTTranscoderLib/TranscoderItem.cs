// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// TranscoderItem: an item of the source tree of a job of the plain engine (a title, a stream, a DVD menu or
// category ...): its children, its metadata and its options. An item stands for the bytes of its files, or,
// without files of its own, for those of its children that are used.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NMCoFoundationLib;

namespace NMTTranscoderLib
{
    internal class TranscoderItem : INMTranscoderItemConfigurator
    {
        private readonly List<TranscoderItem> _children = new List<TranscoderItem>();
        private readonly NMCFStringVariantDictionaryClass _metaInformation = new NMCFStringVariantDictionaryClass();
        private readonly string[] _files;

        public TranscoderItem(Transcoder transcoder, string id, params string[] files)
        {
            Id = id;
            _files = files;
            Options = new TranscoderOptions(transcoder, this, TranscoderOptions.ItemOptionIds);
        }

        internal string Id { get; private set; }
        internal TranscoderOptions Options { get; private set; }
        internal TranscoderItem Parent { get; private set; }

        internal TranscoderItem Add(TranscoderItem child)
        {
            child.Parent = this;
            _children.Add(child);
            return child;
        }

        internal TranscoderItem Set(string key, object value)
        {
            _metaInformation.SetValue(key, value);
            return this;
        }

        /// <summary>
        /// Used unless its use option is off or a disable strategy replaces it, or an item above it is not used.
        /// </summary>
        internal bool IsUsed
        {
            get { return Options.GetUseItem() == NMT_OPTION_USEITEM_STATE.NMT_OPTION_USEITEM_STATE_ON && Options.CurrentDisableStrategy == NMT_DisableStrategy.DISABLESTRATEGY_None
                && (Parent == null || Parent.IsUsed); }
        }

        internal IEnumerable<TranscoderItem> SelfAndDescendants()
        {
            yield return this;
            foreach (var descendant in _children.SelectMany(c => c.SelfAndDescendants()))
            {
                yield return descendant;
            }
        }

        internal IEnumerable<string> ContentFiles()
        {
            return _files.Length > 0 ? _files : _children.Where(c => c.IsUsed).SelectMany(c => c.ContentFiles());
        }

        /// <summary>
        /// The bytes the item stands for; with usedOnly, nothing for an item that is not used.
        /// </summary>
        internal long Size(bool usedOnly)
        {
            if (usedOnly && !IsUsed)
            {
                return 0;
            }
            return _files.Length > 0 ? _files.Sum(f => new FileInfo(f).Length) : _children.Sum(c => c.Size(usedOnly));
        }

        public int GetChildItemCount()
        {
            return _children.Count;
        }

        public string GetChildItemId(int index)
        {
            if (index < 0 || index >= _children.Count)
            {
                throw EngineError.InvalidArgument("The item has no child " + index + ".");
            }
            return _children[index].Id;
        }

        public INMTranscoderItemConfigurator GetChildItemConfigurator(string itemId)
        {
            var child = _children.FirstOrDefault(c => c.Id == itemId);
            if (child == null)
            {
                throw EngineError.InvalidArgument("The item has no child " + itemId + ".");
            }
            return child;
        }

        public INMCFConstStringVariantDictionary GetItemMetaInformation()
        {
            return _metaInformation;
        }

        public INMTranscoderOptions GetItemOptions()
        {
            return Options;
        }
    }
}
