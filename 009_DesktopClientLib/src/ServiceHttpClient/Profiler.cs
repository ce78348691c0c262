/*
 * Counts how often named methods are called and how many milliseconds they take, and tallies bytes
 * read per object name. BeginCall pushes a start tick and a name onto two parallel stacks. EndCall
 * pops both and adds to that name's totals, so calls must pair and nest like brackets. Every
 * method that changes state locks on the instance. The finalizer writes all totals to Trace as a
 * report.
 */
namespace DesktopClientLib.ServiceHttpClient
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    public class Profiler
    {
        public Profiler()
        {}

        public void BeginCall(String methodName)
        {
            lock (this)
            {
                // Environment.TickCount is milliseconds since system start; both pushes happen
                // under one lock, so the two stacks always hold the same number of items.
                mCallTimeStack.Push(System.Environment.TickCount);
                mCallMethodStack.Push(methodName);
            }
        }

        public void EndCall()
        {
            int startTime;
            String currentMethodName;

            lock (this)
            {
                // An EndCall with no matching BeginCall pops an empty Stack, which throws
                // InvalidOperationException.
                startTime = mCallTimeStack.Pop();
                currentMethodName = mCallMethodStack.Pop();

                Record record;
                if (!mRecords.TryGetValue(currentMethodName, out record))
                {
                    record = new Record();
                    mRecords.Add(currentMethodName, record);
                }

                record.totalCount++;
                // The difference is taken in int, so a wrap of TickCount still gives the right
                // interval; e.g. start 1000 and now 1250 adds 250 ms.
                record.totalTime += (uint)(System.Environment.TickCount - startTime);
            }
        }

        public void RecordReadOperaiton(String objectname, int bytes)
        {
            OperationRecord record;

            lock (this)
            {
                if (!mOperationRecords.TryGetValue(objectname, out record))
                {
                    record = new OperationRecord();
                    mOperationRecords.Add(objectname, record);
                }

                // This grand total covers every object name; the per-name byte counts below add up
                // to it.
                mTotalDownloadBytes += bytes;
                record.totalCount++;
                record.totalBytes += bytes;
            }
        }

        /// <summary>
        /// Runs only when the garbage collector finalizes the object, so the report appears at a
        /// time the program does not choose.
        /// </summary>
        ~Profiler()
        {
            Trace.TraceInformation("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! PROFILING REPORT !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!\n");

            Trace.TraceInformation("Total downloaded bytes: " + mTotalDownloadBytes);

            Trace.TraceInformation("function-name \t total-time \t total-count");
            foreach (var kvp in mRecords)
            {
                Trace.TraceInformation("{0} \t {1} \t {2}", kvp.Key, kvp.Value.totalTime, kvp.Value.totalCount);
            }

            Trace.TraceInformation("object-name \t total-bytes \t total-count");
            foreach (var kvp in mOperationRecords)
            {
                Trace.TraceInformation("{0} \t {1} \t {2}", kvp.Key, kvp.Value.totalBytes, kvp.Value.totalCount);
            }

            Trace.TraceInformation("!!!!!!!!!!!!!!!!!!!!!!!!!!! END OF PROFILING REPORT !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!\n");
        }

        /// <summary>
        /// Totals for one method name; totalTime is summed milliseconds across all its calls.
        /// </summary>
        private class Record
        {
            public uint totalCount;
            public uint totalTime;
        }

        private class OperationRecord
        {
            public uint totalCount;
            public int totalBytes;
        }

        private Stack<int> mCallTimeStack = new Stack<int>();
        private Stack<String> mCallMethodStack = new Stack<String>();
        Dictionary<string, Record> mRecords = new Dictionary<string, Record>();
        Dictionary<string, OperationRecord> mOperationRecords = new Dictionary<string, OperationRecord>();
        private int mTotalDownloadBytes;
    }
}
