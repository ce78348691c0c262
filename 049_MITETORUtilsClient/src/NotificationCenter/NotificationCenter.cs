/*
 * A publish and subscribe hub. Observers register a callback under a notification name and a
 * notifier id, and a null or empty name or id acts as a wildcard bucket. Post gathers the
 * observations from the exact bucket, the name-only bucket, the notifier-only bucket and the
 * all-wildcard bucket. It wraps each observation in a Notification and hands it to the dispatcher
 * captured at construction, either directly or through a queue drained by a background thread. The
 * registry and the posting thread are guarded by the obj lock, and the queue is guarded by its own
 * lock.
 */
using System.Collections.Generic;
using MITETOR.Utils.Client.NotificationCenter.Interfaces;
using System.Threading;
using System;
using System.Windows.Threading;
using System.Windows;

namespace MITETOR.Utils.Client.NotificationCenter
{
    public class NotificationCenter : INotificationCenter, INullObject
    {
        /// <summary>
        /// One pending delivery that pairs a posted name, notifier and data with a single
        /// observation; the observer and callback are read through that shared Observation.
        /// </summary>
        private class Notification
        {
            private string _name;
            public string Name
            {
                get { return _name; }
                private set { _name = value; }
            }

            // Weak reference as the notifier may be set to null in which case the notification
            // need not be sent.
            private WeakReference _weakNotifier = new WeakReference(null);
            public INotifier Notifier
            {
                get { return _weakNotifier.IsAlive ? _weakNotifier.Target as INotifier : null; }
                set { _weakNotifier = new WeakReference(value); }
            }

            public IObserver Observer
            {
                get { return _observation.Observer; }
                private set { _observation.Observer = value; }
            }

            private IDictionary<string, object> _data;
            public IDictionary<string, object> Data
            {
                get { return _data; }
                private set { _data = value; }
            }

            public NotificationCallback Callback
            {
                get { return _observation.Callback; }
                private set { _observation.Callback = value; }
            }

            private Observation _observation;

            
            public Notification(INotifier notifier, string name, IDictionary<string, object> data, Observation observation)
            {
                // Uses the outer class's private static validator, which a nested class may call;
                // a null notifier or empty NotifierId throws before any field is set.
                ValidateNotifier(notifier);

                if (observation == null)
                    throw new ArgumentNullException("observation");

                Notifier = notifier;
                Name = name;
                Data = data;
                _observation = observation;
            }

            public void ExecuteCallback()
            {
                //Notification will not be sent if the notifier has been set to null.
                if (Notifier == null)
                    return;

                // Only the notifier is checked before the call; the callback receives the
                // notification name, the notifier and the data dictionary.
                _observation.Callback(Name, Notifier, Data);
            }
        }


        /// <summary>
        /// A registration that holds the observer through a weak reference and the callback through
        /// a normal reference; its Equals drives the duplicate check in Observe.
        /// </summary>
        private class Observation
        {
            // 弱引用是指可由垃圾回收来回收的引用 
            private WeakReference _weakObserver = new WeakReference(null);
            public IObserver Observer
            {
                // Once the observer has been collected, IsAlive is false and the property returns
                // null.
                get { return _weakObserver.IsAlive ? _weakObserver.Target as IObserver : null; }
                set { _weakObserver = new WeakReference(value); }
            }

            private NotificationCallback _callback;
            public NotificationCallback Callback
            {
                get { return _callback; }
                set { _callback = value; }
            }

            public Observation(IObserver observer, NotificationCallback callback)
            {
                ValidateObserver(observer);

                if (callback == null)
                    throw new ArgumentNullException("callback", "A valid callback should be provided");

                Observer = observer;
                Callback = callback;
            }

            /// <summary>
            /// Two observations are equal when their callbacks compare equal as delegates and their
            /// observers carry the same ObserverId.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;

                Observation otherObservation = obj as Observation;

                // If the Observer is null we don't want to
                // execute the equality expression because the weakReference
                // being used is alive even when the referenced object is null.
                if (Observer == null)
                    return false;

                return (otherObservation.Callback == Callback) && Observer.ObserverId == otherObservation.Observer.ObserverId;
            }

            public override int GetHashCode()
            {
                // The hash code is reference-based, so only Equals, as used by List operations,
                // treats two registrations as the same.
                return base.GetHashCode();
            }

        }
        private static object staticObj = new object();
        private static INotificationCenter _globalNotificationCenter;
        /// <summary>
        /// The instance is created lazily with a double check under staticObj, so its MainThread is
        /// the dispatcher of whichever thread first reads this property.
        /// </summary>
        public static INotificationCenter GlobalNotificationCenter
        {
            get
            {
                if (_globalNotificationCenter == null)
                {
                    lock (staticObj)
                    {
                        if (_globalNotificationCenter == null)
                        {
                            _globalNotificationCenter = new NotificationCenter();
                        }
                    }
                }

                return _globalNotificationCenter;
            }
        }

        public static INotificationCenter NullNotificationCenter
        {
            // Each read returns a new no-op instance.
            get { return new NullNotificationCenter(); }
        }

        public static void SafeSet(ref INotificationCenter target, INotificationCenter value)
        {
            target = SafeGet(value);
        }

        
        /// <summary>
        /// Substitutes a no-op center for null, so the result can be used without a null check.
        /// </summary>
        public static INotificationCenter SafeGet(INotificationCenter value)
        {
            if (value == null)
            {
                return NullNotificationCenter;
            }
            else
                return value;
        }

        
        #region Properties
        private Dispatcher _mainThread;
        private Dispatcher MainThread
        {
            get { return _mainThread; }
            set { _mainThread = value; }
        }

        private Queue<Notification> _notificationQueue;
        
        private Queue<Notification> NotificationQueue
        {
            get { return _notificationQueue; }
            set { _notificationQueue = value; }
        }

        /// <summary>
        /// The outer key is the notification name and the inner key is the notifier id;
        /// string.Empty in either position is the wildcard bucket.
        /// </summary>
        private Dictionary<string, Dictionary<string, List<Observation>>> _observedNotifications;
        private Dictionary<string, Dictionary<string, List<Observation>>> ObservedNotifications
        {
            get { return _observedNotifications; }
            set { _observedNotifications = value; }
        }

        private Thread _postingThread;
        private Thread PostingThread
        {
            get { return _postingThread; }
            set { _postingThread = value; }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Guards ObservedNotifications and PostingThread; the queue has its own separate lock.
        /// </summary>
        private object obj = new object();
        public NotificationCenter()
        {
            NotificationQueue = new Queue<Notification>();
            ObservedNotifications = new Dictionary<string, Dictionary<string, List<Observation>>>();
            // Every callback is later run through BeginInvoke on this dispatcher, whatever thread
            // posted the notification.
            MainThread = Dispatcher.CurrentDispatcher;
        }

        #endregion

        #region INotificationCenter Members - Current System Notifications
        private static void ValidateObserver(IObserver observer)
        {
            if (observer == null)
                throw new ArgumentNullException("observer", "A valid IObserver should be passed in.");

            if (string.IsNullOrEmpty(observer.ObserverId))
                throw new ArgumentException("observer", "The IObserver should have a not null, not empty string.");
        }

        private static void ValidateNotifier(INotifier notifier)
        {
            if (notifier == null)
                throw new ArgumentNullException("notifier", "A valid INotifier should be passed in.");
            if (string.IsNullOrEmpty(notifier.NotifierId))
                throw new ArgumentException("notifier", "The INotifier should have a not null, not empty string.");
        }

        public void Observe(IObserver observer, string notificationName, string notifierId, NotificationCallback callback)
        {
                ValidateObserver(observer);
                if (callback == null)
                    throw new ArgumentNullException("callback", "A valid callback should be provided");

                lock(obj)
                {
                // Looking up a bucket creates it if it is missing, so even a duplicate
                // registration leaves empty buckets behind.
                List<Observation> possibleOccurrences = FindObservations(notificationName, notifierId);
                Observation newItem = new Observation(observer, callback);
                // A registration with the same callback and the same ObserverId already in this
                // bucket is skipped, so nothing is added twice.
                if (possibleOccurrences.Contains(newItem))
                    return;

                possibleOccurrences.Add(newItem);
                }
        }


        public void StopObserving(IObserver observer, string notificationName, string notifierId)
        {
            ValidateObserver(observer);
            lock (obj)
                {
                    List<Observation> possibleOccurrences = FindObservations(notificationName, notifierId);
                    // Interface == compares references, so this matches the exact observer
                    // instance, unlike Equals, which compares ObserverId.
                    List<Observation> occurrences = possibleOccurrences.FindAll(item => item.Observer != null && (item.Observer == observer));
                    // Removal goes through Contains and therefore through Observation.Equals,
                    // which also drops any entry equal by callback and ObserverId to a matched
                    // one.
                    possibleOccurrences.RemoveAll(item => occurrences.Contains(item));
                }
        }

        public void StopObserving(IObserver observer)
        {
            ValidateObserver(observer);
            lock (obj)
                {
                    foreach (string notificationName in ObservedNotifications.Keys)
                    {
                        foreach (string notifierId in ObservedNotifications[notificationName].Keys)
                        {
                            // Scans every bucket of every name, so every registration of this
                            // observer is removed, wildcard ones included.
                            ObservedNotifications[notificationName][notifierId].RemoveAll(item => item.Observer != null && (item.Observer == observer));
                        }
                    }
                }
        }

        public void Post(INotifier notifier, string notificationName, IDictionary<string, object> data, bool instantPost)
        {
            ValidateNotifier(notifier);
            lock(obj)
                {
                    List<Observation> observations = new List<Observation>();

                    // Example: posting "Saved" from notifier "Doc1" collects the buckets
                    // ("Saved","Doc1"), ("Saved",""), ("","Doc1") and ("","") in that order.
                    observations.AddRange(FindObservations(notificationName, notifier.NotifierId));
                    observations.AddRange(FindObservations(notificationName, string.Empty));
                    observations.AddRange(FindObservations(string.Empty, notifier.NotifierId));
                    observations.AddRange(FindObservations(string.Empty, string.Empty));
                    foreach (Observation observation in observations)
                    {
                        Notification notification = new Notification(notifier, notificationName, data, observation);
                        if (instantPost)
                        {
                            // Even the instant path is asynchronous: it queues the callback on
                            // MainThread and returns before the callback runs.
                            SendNotification(notification);
                        }
                        else
                        {
                            PlaceNotificationInQueue(notification);
                        }
                    }
                }
        }

        public void Post(INotifier notifier, string notificationName, IDictionary<string, object> data = null)
        {
            // Without the flag, posts go through the queue and the background posting thread.
            Post(notifier, notificationName, data, false);
        }

        #endregion

        public bool IsNull()
        {
            return false;
        }


        private void SendNotification(Notification notification)
        {
            if (notification != null)
                MainThread.BeginInvoke(DispatcherPriority.Normal, new Action(notification.ExecuteCallback));
        }

        private void PlaceNotificationInQueue(Notification notification)
        {
            // Post already holds obj here; locks are re-entrant, so StartPostingThread taking obj
            // again from the same thread does not block.
            lock (NotificationQueue)
            {
                NotificationQueue.Enqueue(notification);
            }

            StartPostingThread();
        }

        private void StartPostingThread()
        {
            lock (obj)
            {
                // A new thread is started unless the stored one reports ThreadState.Running.
                if (PostingThread != null && PostingThread.ThreadState == ThreadState.Running)
                    return;

                PostingThread = new Thread(ProcessQueuedNotifications);
                PostingThread.Start();
            }
        }

        private void ProcessQueuedNotifications()
        {
            while (true)
            {
                lock (NotificationQueue)
                {
                    while (NotificationQueue.Count > 0)
                    {
                        Notification nextItem = NotificationQueue.Dequeue();
                        SendNotification(nextItem);
                    }
                }

                // obj is taken before the queue lock, the same order Post uses, and while obj is
                // held StartPostingThread cannot check PostingThread between the empty test and
                // the reset.
                lock (obj)
                {
                    lock (NotificationQueue)
                    {
                        if (NotificationQueue.Count == 0)
                        {
                            // The field is cleared only if it still refers to this thread, so a
                            // newer posting thread stays registered.
                            if (PostingThread == Thread.CurrentThread)
                                PostingThread = null;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps a null or empty name or id to string.Empty, creates any missing bucket and returns
        /// the live list, so callers change the registry directly; callers hold obj while using it.
        /// </summary>
        private List<Observation> FindObservations(string notificationName, string notifierId)
        {
            string safeNotificationName = string.IsNullOrEmpty(notificationName) ? string.Empty : notificationName;
            string safeNotifierId = string.IsNullOrEmpty(notifierId) ? string.Empty : notifierId;
            if (!ObservedNotifications.ContainsKey(safeNotificationName))
            {
                Dictionary<string, List<Observation>> item = new Dictionary<string, List<Observation>>();
                item[safeNotifierId] = new List<Observation>();
                ObservedNotifications[safeNotificationName] = item;
            }

            if (!ObservedNotifications[safeNotificationName].ContainsKey(safeNotifierId))
            {
                ObservedNotifications[safeNotificationName][safeNotifierId] = new List<Observation>();
            }

            return ObservedNotifications[safeNotificationName][safeNotifierId];
        }
    }
}
