/*
 * Keeps an observable list of job view models under edit and ties each list change to the job's
 * cache. Adding a job that isn't Done snapshots it, removing or clearing discards snapshots, and
 * RestoreFromCache rolls unfinished jobs back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace Ellemex.Recode.ViewModels
{
    public class EditableJobs
    {
        public ObservableCollection<JobVMBase> Items { get; private set; }

        public EditableJobs()
        {
            Items = new ObservableCollection<JobVMBase>();
        }

        public bool Contains(JobVMBase item)
        {
            return Items.Contains(item);
        }

        public void Remove(JobVMBase item)
        {
            // Removing a job that isn't in the list does nothing and leaves its cache untouched.
            if (Items.Contains(item))
            {
                item.ClearCache();
                Items.Remove(item);
            }
        }

        public void Add(JobVMBase item, int insertIndex = -1)
        {
            // Done jobs get no snapshot, which is why RestoreFromCache skips them.
            if (item.State != CommonContracts.RecodeJobState.Done)
            {
                item.SaveToCache();
            }
            else
            {
                item.ClearCache();
            }
            
            // -1 appends; any other index goes to Insert, which throws if it is negative or beyond
            // Count.
            if (insertIndex == -1)
            {
                Items.Add(item);
            }
            else
            {
                Items.Insert(insertIndex, item);
            }
        }

        public void Clear()
        {
            foreach (JobVMBase jbase in Items)
            {
                jbase.ClearCache();
            }
            Items.Clear();
        }

        public void RestoreFromCache()
        {
            foreach (JobVMBase jbase in Items)
            {
                // The log line is written for every job, Done ones included.
                Helper.Locator.Instance.SimpleLogger.WriteLine("Cancel editing a job: " + Helper.Logs.EncodingJobsLog.GetJobBriefInfo(jbase.Job), true);
                if (jbase.State != CommonContracts.RecodeJobState.Done)
                {
                    jbase.RestoreFromCache();
                }
            }
        }
    }
}
