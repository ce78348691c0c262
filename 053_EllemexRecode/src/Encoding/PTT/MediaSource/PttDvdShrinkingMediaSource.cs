/*
 * Turns change notifications from the transcoder engine into item updates on a worker thread of
 * its own. The constructor registers this object with the engine's callback registry, maps the
 * root and each descendant PttDvdItem by UniqueId, and starts the worker. OnVideoDvdItemChange
 * queues the matching item and pulses the shared lock, and UpdateItemThread dequeues items and
 * calls Update. Dispose stops and joins the worker, unregisters the callback and then lets the
 * base release the engine objects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using NMTTranscoderLib;
using Ellemex.Recode.Helper;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;

namespace Ellemex.Recode.Encoding.PTT.MediaSource
{
    public class PttDvdShrinkingMediaSource : PttDvdMediaSource, INMTCallbackVideoDvdItemChange
    {
        /// <summary>
        /// Stays -1 when the option is not a callback registry.
        /// </summary>
        private int _callbackId = -1;
        private Thread _updateItemThread;
        /// <summary>
        /// Filled once in the constructor; notifications for ids not in it are dropped.
        /// </summary>
        private Dictionary<string, PttDvdItem> _itemDict = new Dictionary<string, PttDvdItem>();
        private object _updateItemLocker = new object();
        /// <summary>
        /// Guarded by _updateItemLocker; Dispose enqueues a null entry as the stop marker.
        /// </summary>
        private Queue<PttDvdItem> _updateItemQueue = new Queue<PttDvdItem>();
        public bool _runUpdateItemThread;

        public delegate void OnRootItemChangedEvent();
        public event OnRootItemChangedEvent OnRootItemChanged = delegate { };

        public PttDvdShrinkingMediaSource(NMTVideoDvd videoDvd, INMTranscoder transcoder, string sourcePath)
            : base(videoDvd, transcoder, sourcePath)
        {
            var option = Transcoder.GetTranscoderOptions().GetOption(
                    "NMT.Option.CallbackRegistry..{14D14527-AE75-4DC2-ABC0-08B0FAC0DED7}");

            var options = option as INMTranscoderOptionCallbackRegistry;
            if (options != null)
                _callbackId = options.Register(this);

            // The base constructor has already built the whole item tree, so Descendants sees
            // every item here.
            _itemDict[UniqueId] = (this);
            var list = this.Descendants().ToList();
            foreach (var item in list)
            {
                if (item is PttDvdItem)
                {
                    _itemDict[item.UniqueId] = item as PttDvdItem;
                }
            }

            // The worker starts only after the dictionary is complete.
            _runUpdateItemThread = true;
            _updateItemThread = new Thread(UpdateItemThread);
            _updateItemThread.Start();
        }

        public override void SetEncoderProfile(IEncoderContainer encoderContainer)
        {
            if (encoderContainer != null && encoderContainer.Default is PttEncoder)
            {
                OptionsHelper.SetGenericProfile(Transcoder.GetTranscoderOptions(), ((PttEncoder)encoderContainer.Default).Profile);
            }
        }

        /// <summary>
        /// Left empty, so CompressedSize is not recomputed for this source.
        /// </summary>
        public override void UpdateEstimatedSize()
        {
        }

        private void UpdateItemThread()
        {
            while (_runUpdateItemThread)
            {
                PttDvdItem item = null;
                lock (_updateItemLocker)
                {
                    // Waiting in a loop means the worker goes on only when an item is really
                    // queued.
                    while (_updateItemQueue.Count == 0)
                    {
                        Monitor.Wait(_updateItemLocker);
                    }
                    item = _updateItemQueue.Dequeue();
                }

                if (item == null) break;
                // Once Dispose has cleared the flag, the first item dequeued ends the thread,
                // whether it is the null marker or a pending item.
                if (!_runUpdateItemThread) return;

                // While updates are locked the change is dropped, not requeued.
                if (!PttCompressableItem.IsUpdateLocked)
                {
                    if (item.IsRoot)
                    {
                        OnRootItemChanged();
                        item.Update(true);
                    }
                    else
                    {
                        item.Update(false);
                    }
                }
            }
        }

        /// <summary>
        /// Duplicate notifications are queued again, so one item can be updated several times.
        /// </summary>
        public void OnVideoDvdItemChange(string bstrItemId)
        {
            lock (_updateItemLocker)
            {
                PttDvdItem item = null;
                if (_itemDict.TryGetValue(bstrItemId, out item))
                {
                    if (item != null)
                    {
                        _updateItemQueue.Enqueue(item);
                        Monitor.Pulse(_updateItemLocker);
                    }
                }
            }
        }

        protected override void Dispose(bool releaseManagedResources)
        {
            if (_isDisposed)
                return;

            if (releaseManagedResources)
            {
                if (_updateItemThread != null)
                {
                    // The flag, the marker and the pulse are set under the lock, so the worker
                    // cannot miss the wake-up between its Count check and Wait.
                    lock (_updateItemLocker)
                    {
                        _runUpdateItemThread = false;
                        _updateItemQueue.Enqueue(null);
                        Monitor.Pulse(_updateItemLocker);
                    }
                    // Joining first keeps the worker from running Update after the callback is
                    // unregistered and the base has released the engine objects.
                    _updateItemThread.Join();
                }

                if (Transcoder != null)
                {
                    var option = Transcoder.GetTranscoderOptions().GetOption(
                        "NMT.Option.CallbackRegistry..{14D14527-AE75-4DC2-ABC0-08B0FAC0DED7}");

                    var options = option as INMTranscoderOptionCallbackRegistry;
                    if (options != null)
                        options.Unregister(_callbackId);
                }
            }

            base.Dispose(releaseManagedResources);
        }
    }
}
