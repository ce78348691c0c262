/*
 * Models a node of a transcoding item tree whose settings live in the transcoder's option set
 * rather than in fields. Each constructor call links the new node under its parent and after its
 * previous sibling, and Children walks that first-child and next-sibling chain. Enabled, Index,
 * Trim, Crop and SetProfile read or write options through OptionsHelper, mostly checking first
 * that the option is supported and swallowing any exception, so a failed option leaves defaults.
 * Enabling or disabling cascades down the subtree and then asks a media-source root to re-estimate
 * its size.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Ellemex.Recode.Encoding
{
    public abstract class PttItem : Ellemex.Recode.Helper.NotifyPropertyBase, IPttConfigurableItem
    {
        #region Fields

        private PttItem _parent;
        private PttItem _next;
        private PttItem _previous;
        private PttItem _firstChild;

        /// <summary>
        /// The initializer runs before the constructor body, so every new item starts enabled and
        /// pushes that state to the transcoder.
        /// </summary>
        protected bool _isEnabled = true;

        #endregion
        
        #region Constructors

        /// <summary>
        /// Order matters: a parent must be built before its children and each sibling after its
        /// predecessor. Only the first child reaches the parent's _firstChild, and each node writes
        /// itself into the previous node's _next. A node with no parent keeps Root null unless a
        /// subclass sets it.
        /// </summary>
        public PttItem(NMTTranscoderLib.INMTranscoderItemConfigurator _configurator, PttItem parent, PttItem previous)
        {
            _parent = parent;

            if (_parent != null && _parent.FirstChild == null)
            {
                _parent._firstChild = this;
            }

            if (parent != null)
                Root = parent.Root;

            _previous = previous;
            if (_previous != null)
            {
                _previous._next = this;
            }
            PttConfigurator = _configurator;

            try
            {
                NMTTranscoderLib.INMTranscoderOptions options = PttConfigurator.GetItemOptions();
                if (options != null)
                {
                    // Writes the initial enabled state into the use-item option so the transcoder
                    // matches _isEnabled from the start.
                    if (Ellemex.Recode.Helper.OptionsHelper.IsOptionSupported(options, "NMT.Option.UseItem..{CC15DC07-B626-4ee8-892C-9B5819C304DA}"))
                    {
                        NMTTranscoderLib.INMTranscoderOptionUseItem option = (options.GetOption("NMT.Option.UseItem..{CC15DC07-B626-4ee8-892C-9B5819C304DA}") as NMTTranscoderLib.INMTranscoderOptionUseItem);
                        option.SetUseItem(_isEnabled ? NMTTranscoderLib.NMT_OPTION_USEITEM_STATE.NMT_ONI_ON : NMTTranscoderLib.NMT_OPTION_USEITEM_STATE.NMT_ONI_OFF);
                    }
                }
            }
            catch (Exception)
            {
                //Something is wrong. DO NOT set the item disabled
            }
        }

        #endregion

        #region Methods


        /// <summary>
        /// returns the detected crop
        /// </summary>
        /// <returns></returns>
        public virtual Ellemex.Recode.CommonContracts.CropRect GetAutoDetectedCrop()
        {
            //not scanned
            return new Ellemex.Recode.CommonContracts.CropRect();
        }
        #endregion

        #region Properties

        public NMTTranscoderLib.INMTranscoderItemConfigurator PttConfigurator
        {
            get;
            set;
        }

        public virtual string Name
        {
            get;
            set;
        }

        public long Size
        {
            get;
            set;
        }

        #region Hierarchical Properties

        public Ellemex.Recode.CommonContracts.IItem Next
        {
            get { return _next; }
        }

        public Ellemex.Recode.CommonContracts.IItem Parent
        {
            get { return _parent; }
        }

        public Ellemex.Recode.CommonContracts.IItem Previous
        {
            get { return _previous; }
        }

        public Ellemex.Recode.CommonContracts.IItem FirstChild
        {
            get { return _firstChild; }
        }

        public IEnumerable<Ellemex.Recode.CommonContracts.IItem> Children
        {
            get
            {
                // Walks the sibling chain from the first child; a node with no children yields
                // nothing.
                Ellemex.Recode.CommonContracts.IItem iter = _firstChild;
                while (iter != null)
                {
                    yield return iter;
                    iter = iter.Next;
                }
            }
        }

        public bool CanSetName
        {
            get;
            protected set;
        }
        /// <summary>
        /// The setter does nothing when the value is unchanged. Otherwise SetEnabled updates the
        /// whole subtree, and only this outer call triggers the size re-estimate, since children
        /// are changed through SetEnabled and not through this setter.
        /// </summary>
        public virtual bool Enabled 
        {
            get
            {
                return _isEnabled;
            }
            
            set
            {
                if (value != _isEnabled)
                {
                    this.SetEnabled(value);

                    if (Root != null && Root is Ellemex.Recode.CommonContracts.IMediaSource)
                    {
                        (Root as Ellemex.Recode.CommonContracts.IMediaSource).UpdateEstimatedSize();
                    }
                }
            }
        }

		public bool CanBeDisabled
		{
			get
			{
				return true;
			}
		}
        /// <summary>
        /// Returns true if this is top level item of the entire item tree.
        /// </summary>
        public bool IsRoot
        {
            get
            {
                return (Parent == null);
            }
        }

        public virtual string UniqueId
        {
            get;
            protected set;
        }

        #endregion

        #endregion

        #region IConfigurableItem Members

        public int Index
        {
            get
            {
                // Without a configurator the order reads as 0 and writes are dropped, though the
                // setter still raises the Index change notification.
                if (PttConfigurator == null)
                {
                    return 0;
                }

                return Ellemex.Recode.Helper.OptionsHelper.GetOrder(PttConfigurator.GetItemOptions());
            }

            set
            {
                if (PttConfigurator != null)
                {
                    Ellemex.Recode.Helper.OptionsHelper.SetOrder(PttConfigurator.GetItemOptions(), value);
                }

                this.OnPropertyChanged("Index");
            }
        }

        public void EnableAll(bool enable)
        {
            // Calls SetEnabled rather than the Enabled setter, so children trigger no size
            // re-estimate; items that are not PttItem are left unchanged.
            foreach (Ellemex.Recode.CommonContracts.IItem child in Ellemex.Recode.CommonContracts.IEnumerableItem.ImmediateChildren(this))
            {
                {
                    if (child is PttItem)
                        (child as PttItem).SetEnabled(enable);
                }
            }
        }
        protected virtual void SetEnabled(bool value)
        {
            // Children are updated before this node, and each child's SetEnabled recurses the same
            // way. A call therefore reaches every PttItem descendant, even when this node's own
            // state already equals value.
            EnableAll( value);
            if (_isEnabled != value)
            {
                //hide/show this item.
                try
                {
                    NMTTranscoderLib.INMTranscoderOptions options = PttConfigurator.GetItemOptions();
                    if (options != null)
                    {
                        if (Ellemex.Recode.Helper.OptionsHelper.IsOptionSupported(options, "NMT.Option.UseItem..{CC15DC07-B626-4ee8-892C-9B5819C304DA}"))
                        {
                            NMTTranscoderLib.INMTranscoderOptionUseItem option = (options.GetOption("NMT.Option.UseItem..{CC15DC07-B626-4ee8-892C-9B5819C304DA}") as NMTTranscoderLib.INMTranscoderOptionUseItem);
                            option.SetUseItem(value ? NMTTranscoderLib.NMT_OPTION_USEITEM_STATE.NMT_ONI_ON : NMTTranscoderLib.NMT_OPTION_USEITEM_STATE.NMT_ONI_OFF);
                        }
                    }
                }
                catch (Exception)
                {
                }

                // The field and notification change even if writing the option threw, so Enabled
                // can differ from the transcoder's use-item state after a failure.
                _isEnabled = value;
                this.OnPropertyChanged("Enabled");
            }
        }
        #endregion

        #region IPttConfigurableItem Members

        /// <summary>
        /// Transcoding
        /// </summary>
        /// <param name="profile"></param>
        public virtual void SetProfile(NMTTranscoderLib.INMTranscoderProfileGeneric profile)
        {
            try
            {
                // Any failure, including a missing configurator, leaves the profile unapplied
                // without notice.
                NMTTranscoderLib.INMTranscoderOptions options = PttConfigurator.GetItemOptions();
                if (Ellemex.Recode.Helper.OptionsHelper.IsOptionSupported(options, "NMT.Option.GenericProfile..{0C4FC8A3-7271-4791-99D7-197377058D9D}"))
                {
                    Ellemex.Recode.Helper.OptionsHelper.SetGenericProfile(options, profile);
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

		#region IMediaItem Members
		public PttItem Root
		{
			get;
			protected set;
		}
		/// <summary>
		/// Set only by subclasses; a base item reports 0.
		/// </summary>
		public long Duration { get; protected set; }

		public Ellemex.Recode.CommonContracts.TrimRange Trim
		{
			get
			{
				// Falls back to the default TrimRange when options are missing, the range option
				// is unsupported or reading fails.
				Ellemex.Recode.CommonContracts.TrimRange rng = new Ellemex.Recode.CommonContracts.TrimRange();
				//start and end time are the bounds.
				try
				{
					NMTTranscoderLib.INMTranscoderOptions options = PttConfigurator.GetItemOptions();
					if (options != null)
					{
						if (Ellemex.Recode.Helper.OptionsHelper.IsOptionSupported(options, "NMT.Option.Range..{90A21290-3F23-4786-A246-3D4C8E64AB30}"))
						{
							long lStart = 0;
							long lEnd = 0;
							// The range comes back in 100-nanosecond ticks, so a start of
							// 50,000,000 becomes a TimeSpan of 5 seconds.
							Ellemex.Recode.Helper.OptionsHelper.GetRange(options, ref lStart, ref lEnd);
							rng.Start = TimeSpan.FromTicks(lStart);
							rng.End = TimeSpan.FromTicks(lEnd);
						}
					}
				}
				catch (Exception)
				{
					//use the default
				}
				return rng;
			}
			set
			{
				// A null range is ignored, leaving the stored range unchanged.
				if (value == null)
					return;
				try
				{
					NMTTranscoderLib.INMTranscoderOptions options = PttConfigurator.GetItemOptions();
					if (options != null)
					{
						if (Ellemex.Recode.Helper.OptionsHelper.IsOptionSupported(options, "NMT.Option.Range..{90A21290-3F23-4786-A246-3D4C8E64AB30}"))
						{
							Ellemex.Recode.Helper.OptionsHelper.SetRange(options, value.Start.Ticks, value.End.Ticks);
						}
					}
				}
				catch
				{
					//setting the parameters failed
				}
			}
		}

		/// <summary>
		/// Shared by both Crop accessors: with set true it writes rect to the crop option,
		/// otherwise it overwrites rect from it. Unsupported options or failures leave rect as
		/// passed in.
		/// </summary>
		private void GetSetCrop(ref Ellemex.Recode.CommonContracts.CropRect rect, bool set)
		{
			try
			{

				NMTTranscoderLib.INMTranscoderOptions options = PttConfigurator.GetItemOptions();
				if (options != null)
				{
					if (Ellemex.Recode.Helper.OptionsHelper.IsOptionSupported(options, "NMT.Option.Crop..{7CC64DC8-AA47-4825-9231-72CAD6B82E2A}"))
					{
						if (set)
						{
							Ellemex.Recode.Helper.OptionsHelper.SetCrop(options, rect);
						}
						else
						{
							Ellemex.Recode.Helper.OptionsHelper.GetCrop(options, ref rect);
						}
					}
				}
			}
			catch
			{
				//failed to set the crop value
			}
		}
		public Recode.CommonContracts.CropRect Crop
		{
			get
			{
				// Starts from a default CropRect so the getter still returns a value when nothing
				// is read.
				Recode.CommonContracts.CropRect rect = new Recode.CommonContracts.CropRect();
				GetSetCrop(ref rect, false);
				return rect;
			}
			set
			{
				if (value != null)
				{
					GetSetCrop(ref value, true);
				}
			}
		}

		/// <summary>
		/// Plain stored values; unlike Crop, they are not written to or read from the transcoder
		/// options.
		/// </summary>
		public CommonContracts.CropAspectRatio CropAspect
		{
			get;
			set;
		}

		public CommonContracts.CropMode CropMode
		{
			get;
			set;
		}
		#endregion


    }
}
