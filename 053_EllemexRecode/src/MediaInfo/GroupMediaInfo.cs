/*
 * Combines several media items into one item. The abstract group copies the items, keeps their
 * total size, enables or disables them together, and forwards change notices from the last item.
 * AudioStreamGroup applies this to audio streams and takes its name, language and format from the
 * first stream.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Helper;


namespace Ellemex.Recode.MediaInfo
{
    /// <summary>
    /// Groups media items to be processed as one file or list.
    /// </summary>
    public abstract class MediaItemGroup : NotifyPropertyBase, IMediaItem
    {
        public abstract string Name { get; set; }

        /// <summary>
        /// Holds the grouped items in input order; the first entry backs Enabled and the audio
        /// getters, and the last entry is watched for changes.
        /// </summary>
        protected List<IMediaItem> _items = new List<IMediaItem>();
        public MediaItemGroup(IEnumerable<IMediaItem> items)
        {
            foreach (IMediaItem item in items)
            {
                _items.Add(item);
            }
            if (_items.Count > 0)
            {
                // Only the last item is subscribed, so changes to any other item raise nothing on
                // the group.
                _items[_items.Count - 1].PropertyChanged += OnItemPropertyChanged;
            }
            // Sums over the copied list; an empty input gives 0.
            Size = _items.Sum(item => item.Size);
        }

        public long Size
        {
            get;
            private set;
        }

        public IEnumerable<IMediaItem> Items
        {
            get
            {
                // Yields from the live list rather than from a copy, so callers see the items as
                // they stand while enumerating.
                foreach (IMediaItem item in _items)
                {
                    yield return item;
                }
            }
        }
        public bool Enabled
        {
            get
            {
                // Reports only the first item's state and throws on an empty group; the setter
                // writes to every item.
                return _items[0].Enabled;
            }
            set
            {
                _items.ForEach(item => item.Enabled = value);
            }
        }
        /// <summary>
        /// Update size if last item's size has been updated.
        /// </summary>
        private void OnItemPropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Enabled is forwarded without recomputing anything, while Size is summed again over
            // all items before its notice so the group total stays current.
            if (args.PropertyName == "Enabled")
            {
                OnPropertyChanged("Enabled");
            }
            else if (args.PropertyName == "Size")
            {
                Size = _items.Sum(item => item.Size);
                OnPropertyChanged("Size");
            }
        }

        // IMediaItem

        public long Duration
        {
            get { throw new NotImplementedException(); }
        }

        public TrimRange Trim
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public CropRect Crop
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public CropAspectRatio CropAspect
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public CropMode CropMode
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public CropRect GetAutoDetectedCrop()
        {
            // Returns a default CropRect rather than asking the items.
            return new CropRect();
        }


        // IItem

        public IItem Next
        {
            get { throw new NotImplementedException(); }
        }

        public IItem Parent
        {
            get { throw new NotImplementedException(); }
        }

        public IItem Previous
        {
            get { throw new NotImplementedException(); }
        }

        public IItem FirstChild
        {
            get { throw new NotImplementedException(); }
        }

        public IEnumerable<IItem> Children
        {
            get { throw new NotImplementedException(); }
        }

        public int Index
        {
            get
            {
                return 0;
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public bool CanSetName
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public bool CanBeDisabled
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public void EnableAll(bool bEnable)
        {
            throw new NotImplementedException();
        }

        public bool IsRoot
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public string UniqueId
        {
            get
            {
                throw new NotImplementedException();
            }
        }
    }


    /// <summary>
    /// Groups audio streams
    /// </summary>
    public class AudioStreamGroup : MediaItemGroup, IAudioStream
    {
        public AudioStreamGroup(IEnumerable<IAudioStream> streams)
            : base(streams)
        {
            // Runs after the base constructor has copied the streams, so _items[0] is the first
            // stream; an empty list throws here.
            Name = (_items[0] as IItem).Name;
        }
        public override string Name
        {
            get;
            set;
        }
        public string Language
        {
            get
            {
                // Language and Format reflect only the first stream, not the others in the group.
                return (_items[0] as IAudioStream).Language;
            }
        }

        public Ellemex.Recode.CommonContracts.Encoding.AudioEncoding Format
        {
            get
            {
                return (_items[0] as IAudioStream).Format;
            }
        }

        public int BitRate
        {
            get { throw new NotImplementedException(); }
        }

        public int Channels
        {
            get { throw new NotImplementedException(); }
        }

        public int SampleRate
        {
            get { throw new NotImplementedException(); }
        }

        public AudioExtension Extension
        {
            get { throw new NotImplementedException(); }
        }
        public string TwoLetterLC
        {
            get { throw new NotImplementedException(); }
        }
    }
}
