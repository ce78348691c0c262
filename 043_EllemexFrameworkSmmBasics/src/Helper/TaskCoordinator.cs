namespace Ellemex.Framework.SmmBasics.Helper
{
   using System;
   using System.Collections.Generic;
   using System.IO;
   using System.Linq;
   using System.Threading;
   using Ellemex.Framework.Toolkit.IO;

   /// <summary>
   /// A sharable bag class
   /// </summary>
   /// <typeparam name="T">Type of the items in the bag</typeparam>
   public class Bag<T>
   {
      /// <summary>
      /// This dictionary realizes the basic functionality of the <see cref="Bag{T}"/>
      /// </summary>
      private Dictionary<T, int> dictionary = new Dictionary<T, int>();

      /// <summary>
      /// Adds a specified item to this bag
      /// </summary>
      /// <param name="item">The item to be added</param>
      public void Add(T item)
      {
         // Counts how often each item was added. The class is not synchronised itself;
         // NamedMultiReaderSingleWriter guards it with its own lock.
         int currentValue;
         if (dictionary.TryGetValue(item, out currentValue))
         {
            // We the item in the dictionary, we just increase the
            // counter and we are done
            dictionary[item] = ++currentValue;
         }
         else
         {
            // This is a new item, so add in with the counter initialized to one
            dictionary[item] = 1;
         }
      }

      /// <summary>
      /// Removes a specified item from this bag
      /// </summary>
      /// <param name="item">The item to be removed</param>
      public void Remove(T item)
      {
         int currentValue;
         // Removing an item that is not in the bag throws InvalidDataException.
         if (dictionary.TryGetValue(item, out currentValue))
         {
            // The last occurrence removes the key, so NumberOfDifferentEntries counts only items
            // that are present.
            if (currentValue == 1)
            {
               dictionary.Remove(item);
               return;
            }
            else if (currentValue > 0)
            {
               dictionary[item] = --currentValue;
               return;
            }
            else
            {
               throw new InvalidDataException("Bag<T> trying to remove a non-existing item location 1.");
            }
         }
         else
         {
            throw new InvalidDataException("Bag<T> trying to remove a non-existing item, location 2.");
         }
      }

      /// <summary>
      /// Computes how many times a specified <paramref name="item"/> is in this bag. 
      /// </summary>
      /// <param name="item">The item whose occurence should be counted.</param>
      /// <returns>The occurence number of the item.</returns>
      public int HowMany(T item)
      {
         int retVal;
         // An absent item leaves retVal at 0.
         dictionary.TryGetValue(item, out retVal);
         return retVal;
      }

      /// <summary>
      /// Gets the number of different entries.
      /// </summary>
      /// <value>
      /// The number of different entries.
      /// </value>
      public int NumberOfDifferentEntries
      {
         get
         {
            return dictionary.Count;
         }
      }

      /// <summary>
      /// Gets the total number of entries.
      /// </summary>
      /// <value>
      /// The total number of entries.
      /// </value>
      public int Count
      {
         get
         {
            // Sums all counts. Adding A twice and B once gives Count 3 and
            // NumberOfDifferentEntries 2.
            int val = dictionary.Values.Sum();
            return val;
         }
      }
   }

   /// <summary>
   /// Creates a multi-reader, single-writer lock that can be accessed via a simple name.
   /// </summary>
   /// <remarks>
   /// Unlike a Semaphore or Mutex object, this is optimized to be fast and lightweight.
   /// A fast, inter-process capable reader-writer lock.  
   /// Allows Multiple Readers and only one writer.
   /// </remarks>
   public class NamedMultiReaderSingleWriter : IDisposable
   {
      /// <summary>
      /// Gets the maximum number of readers.
      /// </summary>
      public const int MaxNumberReaders = 100;

      /// <summary>
      /// The readers key
      /// </summary>
      private const string readersKey = "readersCounter-nmlksdoiujt";

      /// <summary>
      /// The writers key
      /// </summary>
      private const string writersKey = "writerLock-nmlksdoiujt";

      /// <summary>
      /// The name of this synchronization mechanism
      /// </summary>
      private string name;

      /// <summary>
      /// Gets a semaphore for readers.
      /// </summary>
      private Semaphore readersCounter;

      /// <summary>
      /// Gets the writer lock.
      /// </summary>
      private Mutex writerLock;

      /// <summary>
      /// The thread that acts at the moment as writer
      /// </summary>
      private Thread writerThread;

      /// <summary>
      /// The locker for the reader
      /// </summary>
      private object readerThreadsLocker = new object();

      /// <summary>
      /// Acts as list of the threads that are at the moment readers
      /// </summary>
      private Bag<Thread> readerThreads = new Bag<Thread>();

      /// <summary>
      /// Initializes a new instance of the <see cref="NamedMultiReaderSingleWriter" /> class.
      /// </summary>
      /// <param name="name">The name.</param>
      /// <exception cref="System.ArgumentNullException">name</exception>
      public NamedMultiReaderSingleWriter(string name)
      {
         // Null or empty names throw ArgumentNullException.
         if (String.IsNullOrEmpty(name))
         {
            throw new ArgumentNullException("name");
         }

         // We rely on the maximal size of kernel objects and shrink
         // the path to a smaller size if it exceeds this size.
         this.name = FileHelper.NormalizePath(name);
         // len is 27 (the 26-character readers key plus one), so names longer than 233 characters
         // are shortened.
         int len = Math.Max(readersKey.Length, writersKey.Length) + 1;
         if (this.name.Length > 260 - len)
         {
            this.name = this.name.Substring(0, 260 - len);
         }

         // Windows reserves the backslash in kernel object names for a namespace prefix such as
         // Global\, so backslashes are replaced.
         this.name = this.name.Replace('\\', '-');

         // Both objects are named, so every instance built from the same name, in any process,
         // opens the same semaphore and mutex. The initial count of 100 free slots applies only
         // when the semaphore is first created.
         this.readersCounter = new Semaphore(MaxNumberReaders, MaxNumberReaders, this.name + readersKey);
         this.writerLock = new Mutex(false, this.name + writersKey);
      }

      /// <summary>
      /// Disposes the <see cref="NamedMultiReaderSingleWriter"/> object.
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         // Prevent Finalize from finding garbage, since we've already been called.
         GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Free the resources of this object.
      /// </summary>
      /// <param name="isDisposing">true if called from user code.</param>
      protected virtual void Dispose(bool isDisposing)
      {
         // name doubles as the disposed flag. It is cleared only by an explicit Dispose, after
         // which later calls return here.
         if (this.name == null)
         {
            // No resources to dispose
            return;
         }

         if (isDisposing)
         {
            this.name = null;
         }

         if (readersCounter != null)
         {
            readersCounter.Dispose();
            readersCounter = null;
         }

         if (writerLock != null)
         {
            writerLock.Dispose();
            writerLock = null;
         }
      }

      /// <summary>
      /// Enters the reader.
      /// </summary>
      public void EnterReader()
      {
         // we must not allow a writer while we are entering a reader; a thread that already
         // reads skips the mutex so a waiting writer cannot block its nested read
         bool nested = this.IsCurrentThreadReader;
         if (!nested)
         {
            writerLock.WaitOne();
         }

         // wait for place to stand as a reader
         readersCounter.WaitOne();

         // The thread is recorded once per entry, so nested reads by one thread count separately,
         // and each needs its own LeaveReader.
         lock (this.readerThreadsLocker)
         {
            // we store us
            this.readerThreads.Add(Thread.CurrentThread);
         }

         // we allow a writer to try again to get in
         if (!nested)
         {
            writerLock.ReleaseMutex();
         }
      }

      /// <summary>
      /// Leaves the reader.
      /// </summary>
      /// <returns>The previous count of the reader semaphore.</returns>
      public int LeaveReader()
      {
         // Must run on the thread that entered, because the bag is keyed by thread. An unknown
         // thread throws before the slot is released.
         lock (this.readerThreadsLocker)
         {
            this.readerThreads.Remove(Thread.CurrentThread);
         }

         // Semaphore.Release returns the count before this release; releasing beyond 100 slots
         // throws SemaphoreFullException.
         return readersCounter.Release();
      }

      /// <summary>
      /// Enters the writer.
      /// </summary>
      public void EnterWriter()
      {
         // we must not allow a reader while we are trying to enter a writer
         this.writerLock.WaitOne();

         // The writer mutex stays held for the whole loop, so no new reader can enter and the loop
         // only waits for existing readers to leave.
         while (true)
         {
            // wait for place to stand as a reader
            this.readersCounter.WaitOne();

            // free it immediately, that is, clear it
            int readersContained = MaxNumberReaders - this.readersCounter.Release();

            // readersContained counts taken slots including the probe. With no other readers the
            // probe leaves 99, Release returns 99, and readersContained is 1.
            if (readersContained == 1) // I am the only reader
            {
               // The mutex is recursive per thread, so a writer may enter again. WritersCount
               // tracks the nesting, and each entry needs its own LeaveWriter.
               this.WritersCount++;

               if (this.writerThread != Thread.CurrentThread)
               {
                  this.writerThread = Thread.CurrentThread;
               }

               break;
            }

            // lock localistic
            lock (this.readerThreadsLocker)
            {
               // A thread that already holds reader slots may still become writer. Example: this
               // thread holds 2 slots, the probe makes 3 taken, and HowMany returns 2 = 3 - 1.
               // Readers seen only through the semaphore, from other instances or processes, keep
               // the loop waiting.
               if (this.readerThreads.NumberOfDifferentEntries == 1) // only one thread is reader
               {
                  int howMany = this.readerThreads.HowMany(Thread.CurrentThread); // number of locks by this thread
                  if (howMany == readersContained - 1)
                  {
                     // we reader all in this thread
                     this.WritersCount++;

                     if (this.writerThread != Thread.CurrentThread)
                     {
                        this.writerThread = Thread.CurrentThread;
                     }

                     break;
                  }
               }
            }

            // Sleeps with the mutex still held, so readers can leave while new ones stay blocked.
            Thread.Sleep(2); // swap the thread away
         }
      }

      /// <summary>
      /// Leaves the writer.
      /// </summary>
      public void LeaveWriter()
      {
         // release this as writer
         if (--this.WritersCount == 0)
         {
            // Cleared only when the outermost write ends; IsCurrentThreadWriter relies on it being
            // null whenever no writer exists.
            this.writerThread = null;
         }

         // free rebuild as
         this.writerLock.ReleaseMutex();
      }

      /// <summary>
      /// Gets the number of readers that are currently in the <see cref="NamedMultiReaderSingleWriter"/> class.
      /// </summary>
      /// <value>
      /// The number of readers.
      /// </value>
      internal int ReadersCount
      {
         get
         {
            return this.readerThreads.Count;
         }
      }

      /// <summary>
      /// Gets the total number of writers that entered the class <see cref="NamedMultiReaderSingleWriter"/>.
      /// </summary>
      internal int WritersCount
      {
         get;
         private set;
      }

      /// <summary>
      /// Gets the total number of different readers that entered the class <see cref="NamedMultiReaderSingleWriter"/>. 
      /// </summary>
      /// <value>
      /// The different number of readers.
      /// </value>
      internal int DifferentReadersCount
      {
         get
         {
            return this.readerThreads.NumberOfDifferentEntries;
         }
      }

      /// <summary>
      /// Gets a value indicating whether this thread is the current writer.
      /// </summary>
      public bool IsCurrentThreadWriter
      {
         get
         {
            // WaitOne(0) succeeds both when this thread already owns the mutex and when nobody
            // owns it. A null writerThread marks the second case, and the extra acquisition is
            // released right away.
            bool currentIsWriter = this.writerLock.WaitOne(0);

            if (currentIsWriter) // no released mutex
            {
               if (this.writerThread == null)
               {
                  currentIsWriter = false;
               }

               // release back
               this.writerLock.ReleaseMutex();
            }

            return currentIsWriter;
         }
      }

      /// <summary>
      /// Gets a value indicating whether this instance is reader.
      /// </summary>
      public bool IsCurrentThreadReader
      {
         get
         {
            lock (this.readerThreadsLocker)
            {
               bool current_is_reader = this.readerThreads.HowMany(Thread.CurrentThread) > 0;
               return current_is_reader;
            }
         }
      }
   }

   /// <summary>
   /// A class to audit on a bag of wait handles to have all handles done!
   /// </summary>
   public class WaitAllHandle
   {
      /// <summary>
      /// WaitHandle.WaitAll accepts at most 64 handles, so handles are split into batches of that
      /// size. Example: 150 handles give batches of 64, 64 and 22.
      /// </summary>
      List<WaitHandle> handles = new List<WaitHandle>();
      List<WaitHandle[]> handleArrays = new List<WaitHandle[]>();

      /// <summary>
      /// Wait for all handles to occur.
      /// </summary>
      public void WaitAll()
      {
         // Batching runs only while no batches exist. Once built, the batches are kept, and every
         // later call waits on them again.
         if (!this.handleArrays.Any())
         {
            while (this.handles.Any())
            {
               if (this.handles.Count() <= 64)
               {
                  WaitHandle[] all = new WaitHandle[this.handles.Count()];
                  for (int i = 0; i < this.handles.Count(); ++i)
                  {
                     all[i] = this.handles[i];
                  }

                  this.handleArrays.Add(all);
                  this.handles.Clear();
               }
               else
               {
                  WaitHandle[] all = new WaitHandle[64];
                  for (int i = 0; i < 64; ++i)
                  {
                     all[i] = this.handles[i];
                  }

                  this.handleArrays.Add(all);
                  // Drops the 64 handles just moved into the batch from the list.
                  this.handles = this.handles.GetRange(64, this.handles.Count() - 64);
               }
            }
         }

         if (this.handleArrays.Any())
         {
            foreach (WaitHandle[] handles in this.handleArrays)
            {
               // Batches are waited on one after another, so this returns only when every handle
               // has been signalled. With no handles added it returns at once.
               WaitHandle.WaitAll(handles);
            }
         }
      }

      /// <summary>
      /// Adds the specified handle.
      /// </summary>
      /// <param name="handle">The handle.</param>
      public void Add(WaitHandle handle)
      {
         handles.Add(handle);
      }
   }
}
