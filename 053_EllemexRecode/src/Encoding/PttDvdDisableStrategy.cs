/*
 * Describes what happens to a DVD item when it is disabled: it is either deleted or replaced by a
 * picture. The picture variant copies its bitmap into a raw 32-bit ARGB byte buffer, which
 * PttDvdItem passes to the transcoder, and keeps an MD5 hash of those bytes.
 */
using System;
using System.Drawing;
using System.Text;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Utilities;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.SmmBasics;
using Ellemex.Recode.CommonContracts.Encoding;

namespace Ellemex.Recode.Encoding
{
    /// <summary>
    /// The base holds only the strategy type, fixed at construction.
    /// </summary>
    internal abstract class PttDvdDisableStrategy : IDvdDisableStrategy
    {
        public PttDvdDisableStrategy(DvdDisableStrategyType type)
        {
            this.DisableStrategyType = type;
        }

        #region IDvdDisableStrategy Members

        public DvdDisableStrategyType DisableStrategyType
        {
            get;
            private set;
        }

        #endregion
    }

    internal class PttDvdDisableStrategyDelete : PttDvdDisableStrategy
    {
        public PttDvdDisableStrategyDelete()
            : base(DvdDisableStrategyType.Delete)
        {
        }
    }

    internal class DisableStrategyPictureBuffer
    {
        public DisableStrategyPictureBuffer(Bitmap bitmap)
        {
            // LockBits converts to Format32bppArgb, so the buffer has 4 bytes per pixel whatever
            // the source format.
            var bmpData = bitmap.LockBits(
            new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            if (bmpData != null)
            {
                // Copies whole rows including any stride padding; e.g. a 100x50 image with stride
                // 400 gives 20000 bytes.
                var numbytes = bmpData.Stride * bmpData.Height;
                this.Data = new byte[numbytes];
                System.Runtime.InteropServices.Marshal.Copy(bmpData.Scan0, this.Data, 0, numbytes);
                this.Stride = bmpData.Stride;
                this.Width = bmpData.Width;
                this.Height = bmpData.Height;
                // Unlocked only after the copy, so the buffer no longer depends on the bitmap's
                // memory.
                bitmap.UnlockBits(bmpData);
            }
        }

        public byte[] Data { get; private set; }
        public int Stride { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
    }

    internal class PttDvdDisableStrategyPicture : PttDvdDisableStrategy
    {
        private Bitmap _picture = null;

        public PttDvdDisableStrategyPicture(Bitmap picture)
            : base(DvdDisableStrategyType.Picture)
        {
            this.DisablePicture = picture;
        }

        public DisableStrategyPictureBuffer Buffer { get; private set; }

        public Bitmap DisablePicture
        {
            get
            {
                return _picture;
            }
            private set
            {
                // A null picture is ignored, leaving picture, Buffer and Hash unset;
                // ApplyDisableStrategy then applies nothing for this strategy.
                if (value != null)
                {
                    _picture = value;
                    this.Buffer = new DisableStrategyPictureBuffer(_picture);
                    // The hash covers the pixel bytes only, so bitmaps with identical pixels get
                    // the same hash.
                    this.Hash = Ellemex.Recode.Utilities.Hash.MD5(this.Buffer.Data).ToString();
                }
            }
        }

        public string Hash { get; private set; }
    }
}
