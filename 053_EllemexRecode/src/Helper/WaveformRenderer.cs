/*
 * Builds a min/max waveform of an audio file on a lowest-priority worker thread and draws it into
 * a bitmap, even while decoding is still running. The constructor starts the thread, which
 * requests 44100 Hz PCM from NeAudioPCMLib, reads it as 16-bit values in 64 KiB blocks and appends
 * one min/max Sample per channel to _samples for each stretch of 4000 frames. The render loop
 * takes the same lock as that append, so it sees both lists at the same length. Cancel only raises
 * a flag that the read loops poll, and progress goes to the optional callback. With a zero
 * duration no thread starts and both render methods draw nothing.
 */
namespace Ellemex.Recode.Helper
{
    using NeAudioPCMLib;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Threading;

    internal class WaveformRenderer
    {
        /// <summary>
        /// Frames folded into one Sample entry; at 44100 frames per second each entry spans about
        /// 91 ms.
        /// </summary>
        private const int _sampleFrequency = 4000;
        /// <summary>
        /// Each PCM frame is read as this many consecutive 16-bit little-endian values, so frames
        /// are 4 bytes apart in the buffer.
        /// </summary>
        private const int _numberOfChannels = 2;
        /// <summary>
        /// Expected frame count derived from the duration; it sizes the lists, scales progress and
        /// sets the x scale of unfinished renders.
        /// </summary>
        private int _numEstimatedTotalSamples;
        private volatile int _numTotalSamples;
        /// <summary>
        /// One list per channel of min/max entries; it is assigned on the worker thread after the
        /// stream opens, so it is null until then, and appends and the render loop both take
        /// _locker.
        /// </summary>
        private List<Sample>[] _samples;
        private Thread _thread;
        /// <summary>
        /// Set by Cancel from any thread and polled by the worker between blocks and between
        /// frames; volatile so the worker sees the change.
        /// </summary>
        private volatile bool _cancel;
        private object _locker = new object();

        public delegate void ProgressCallback(double progress);

        public WaveformRenderer(string fileName, ProgressCallback callback, TimeSpan duration)
        {
            // With a zero duration no worker starts, _samples stays null and both render methods
            // return without drawing.
            if (duration.TotalMilliseconds == 0.0)
            {
                return;
            }
            this._thread = new Thread(delegate ()
            {
                // Any failure while opening or decoding is swallowed; IsFinished then stays false
                // and the callback never receives 1.0.
                try
                {
                    NeAudioPCMStreamFactory factory = new NeAudioPCMStreamFactoryClass();
                    if (factory == null)
                    {
                        return;
                    }
                    ((INeAudioPCMStreamFactory) factory).SetOutputFormat(16, 44100, 3);
                    NeAudioPCMStream stream = ((INeAudioPCMStreamFactory) factory).GetStreamFromFile(fileName);
                    if (stream == null)
                    {
                        return;
                    }
                    // 44.1 frames per millisecond matches the 44100 Hz rate: a 10 s file gives
                    // 441000 expected frames and a list capacity of 441000 / 4000 = 110.
                    this._numEstimatedTotalSamples = (int) (duration.TotalMilliseconds * 44.1);
                    this._samples = new List<Sample>[_numberOfChannels];
                    for (int channel = 0; channel < this._samples.Length; channel++)
                    {
                        this._samples[channel] = new List<Sample>(this._numEstimatedTotalSamples / _sampleFrequency);
                    }
                    this.GetSamples(stream, callback);
                    // Replaces the estimate with the real frame count once reading ends.
                    this._numEstimatedTotalSamples = this._numTotalSamples;
                    // Also set after a cancel, since the read loop simply ends; only the final 1.0
                    // callback is skipped then.
                    this.IsFinished = true;
                    if (!this._cancel && (callback != null))
                    {
                        callback(1.0);
                    }
                }
                catch (Exception)
                {
                }
            });
            this._thread.Priority = ThreadPriority.Lowest;
            this._thread.Start();
        }

        public bool IsFinished { get; private set; }

        public void Cancel()
        {
            this._cancel = true;
        }

        private void GetSamples(NeAudioPCMStream stream, ProgressCallback callback)
        {
            // minValues and maxValues hold each channel's running extremes for the current
            // 4000-frame stretch, starting at the opposite int limits so the first value replaces
            // both.
            byte[] buffer = new byte[0x10000];
            int[] minValues = new int[_numberOfChannels];
            int[] maxValues = new int[_numberOfChannels];
            for (int channel = 0; channel < _numberOfChannels; channel++)
            {
                minValues[channel] = int.MaxValue;
                maxValues[channel] = int.MinValue;
            }
            DateTime lastProgress = DateTime.Now;
            uint bytesRead;
            // Stops when the stream returns no bytes or Cancel is set; the inner loop checks the
            // flag too, so a large block can be abandoned midway.
            while (((bytesRead = ((INeAudioPCMStream) stream).Read(buffer)) > 0) && !this._cancel)
            {
                for (int offset = 0; (offset < bytesRead) && !this._cancel; offset += 4)
                {
                    for (int channel = 0; channel < _numberOfChannels; channel++)
                    {
                        int index = offset + (channel * 2);
                        // Converts the signed 16-bit value to 1..65536 with the sign inverted, so
                        // positive samples get smaller numbers and land higher in the image: 32767
                        // gives 1, 0 gives 32768, -32768 gives 65536.
                        int value = 0xffff - (0x7fff + (short) ((buffer[index + 1] << 8) | buffer[index]));
                        minValues[channel] = Math.Min(value, minValues[channel]);
                        maxValues[channel] = Math.Max(value, maxValues[channel]);
                    }
                    // Checked before the counter increments, so frame 0 alone forms the first
                    // entry and each later entry covers the 4000 frames up to the next multiple of
                    // 4000.
                    if ((this._numTotalSamples % _sampleFrequency) == 0)
                    {
                        if (callback != null)
                        {
                            // Progress is measured against the estimate, so it can differ from the
                            // true fraction; reports are throttled to one per 250 ms.
                            double progress = ((double) this._numTotalSamples) / ((double) this._numEstimatedTotalSamples);
                            if ((DateTime.Now - lastProgress).TotalMilliseconds >= 250.0)
                            {
                                callback(progress);
                                lastProgress = DateTime.Now;
                            }
                        }
                        // Both channels gain their entry inside one lock, keeping the lists the
                        // same length for the render loop, which indexes every channel by the
                        // count of list 0.
                        lock (this._locker)
                        {
                            for (int channel = 0; channel < _numberOfChannels; channel++)
                            {
                                this._samples[channel].Add(new Sample(minValues[channel], maxValues[channel]));
                                minValues[channel] = int.MaxValue;
                                maxValues[channel] = int.MinValue;
                            }
                        }
                    }
                    this._numTotalSamples++;
                }
            }
        }

        /// <summary>
        /// Draws each channel as a filled, outlined band over a black background into the caller's
        /// bitmap. Returns silently when there is no data yet, even for a null bitmap; otherwise a
        /// null bitmap throws ArgumentException.
        /// </summary>
        public void RenderToBitmap(Bitmap bitmap, Color fillColor, Color outlineColor)
        {
            if (this._samples == null)
            {
                return;
            }
            if (bitmap == null)
            {
                throw new ArgumentException();
            }
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                int width = bitmap.Width;
                int height = bitmap.Height;
                float x = 0f;
                float lastX = 0f;
                // While unfinished, the x scale uses the expected entry count, so a half-decoded
                // file fills about half the width; e.g. width 400 with 110 expected entries gives
                // a step of about 3.64 px.
                int sampleCount = this.IsFinished ? this._samples[0].Count : (this._numEstimatedTotalSamples / _sampleFrequency);
                float step = ((float) width) / ((float) sampleCount);
                float[] minY = new float[] { float.MaxValue, float.MaxValue };
                float[] maxY = new float[] { float.MinValue, float.MinValue };
                List<PointF>[] lowerPoints = new List<PointF>[_numberOfChannels];
                List<PointF>[] upperPoints = new List<PointF>[_numberOfChannels];
                for (int channel = 0; channel < lowerPoints.Length; channel++)
                {
                    lowerPoints[channel] = new List<PointF>();
                    upperPoints[channel] = new List<PointF>();
                }
                // Entries are grouped per whole pixel column: each entry advances x by step and
                // widens minY/maxY, and a point pair is emitted only when the integer part of x
                // changes, so many entries per pixel collapse into one column.
                lock (this._locker)
                {
                    int channelCount = this._samples.Length;
                    for (int sampleIndex = 0; sampleIndex < this._samples[0].Count; sampleIndex++)
                    {
                        x += step;
                        for (int channel = 0; channel < channelCount; channel++)
                        {
                            Sample sample = this._samples[channel][sampleIndex];
                            // Maps 1..65536 into the channel's horizontal band: with height 200
                            // and two channels, channel 1 spans 100..200 and a silent value of
                            // 32768 lands near y 150.
                            minY[channel] = Math.Min(minY[channel], (((sample.Min / 65535f) * height) / channelCount) + ((channel * height) / channelCount));
                            maxY[channel] = Math.Max(maxY[channel], (((sample.Max / 65535f) * height) / channelCount) + ((channel * height) / channelCount));
                        }
                        if (((int) x) != ((int) lastX))
                        {
                            for (int channel = 0; channel < channelCount; channel++)
                            {
                                lowerPoints[channel].Add(new PointF(x, minY[channel]));
                                // Min-edge points run left to right and max-edge points are
                                // prepended so they run right to left; joined, they trace the
                                // band's outline as one polygon.
                                upperPoints[channel].Insert(0, new PointF(x, maxY[channel]));
                                minY[channel] = float.MaxValue;
                                maxY[channel] = float.MinValue;
                            }
                            lastX = x;
                        }
                    }
                    for (int channel = 0; channel < channelCount; channel++)
                    {
                        // Integer band centre (50 and 150 for height 200); it is added at x 0 to
                        // both ends so the outline starts and closes on the left edge.
                        float centerY = (height / (channelCount * 2)) + (channel * (height / channelCount));
                        lowerPoints[channel].Insert(0, new PointF(0f, centerY));
                        upperPoints[channel].Add(new PointF(0f, centerY));
                    }
                }
                using (SolidBrush background = new SolidBrush(Color.Black))
                {
                    graphics.FillRectangle(background, new Rectangle(0, 0, width, height));
                }
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                for (int channel = 0; channel < this._samples.Length; channel++)
                {
                    using (GraphicsPath path = new GraphicsPath())
                    {
                        path.AddLines(lowerPoints[channel].ToArray());
                        path.AddLines(upperPoints[channel].ToArray());
                        using (SolidBrush fill = new SolidBrush(fillColor))
                        {
                            graphics.FillPath(fill, path);
                        }
                        using (Pen outline = new Pen(outlineColor, 1f))
                        {
                            graphics.DrawPath(outline, path);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Allocates a 32-bit ARGB bitmap that the caller then owns and should dispose; null means
        /// no data exists yet or the duration was zero.
        /// </summary>
        public Bitmap RenderToBitmap(int width, int height, Color fillColor, Color outlineColor)
        {
            if (this._samples == null)
            {
                return null;
            }
            if ((width <= 0) || (height <= 0))
            {
                throw new ArgumentException();
            }
            Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            this.RenderToBitmap(bitmap, fillColor, outlineColor);
            return bitmap;
        }

        /// <summary>
        /// Immutable min/max pair for one channel over one 4000-frame stretch, in the inverted
        /// 1..65536 scale.
        /// </summary>
        private class Sample
        {
            public Sample(int min, int max)
            {
                this.Min = min;
                this.Max = max;
            }

            public int Min { get; private set; }

            public int Max { get; private set; }
        }
    }
}
