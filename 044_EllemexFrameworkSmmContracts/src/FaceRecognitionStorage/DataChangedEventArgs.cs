/*
 * Event arguments that carry a sequence of changed ids; the sequence is stored as given, so null
 * or a lazily evaluated sequence reaches consumers unchanged.
 */
using System;
using System.Collections.Generic;

namespace Ellemex.Framework.SmmContracts.FaceRecognitionStorage
{
    public class DataChangedEventArgs : EventArgs
    {
        private IEnumerable<MediaObjectId> changedIds;

        public DataChangedEventArgs(IEnumerable<MediaObjectId> changedIds)
        {
            this.changedIds = changedIds;
        }

        public IEnumerable<MediaObjectId> ChangedIds 
        {
            get
            {
                return changedIds;
            }
        }
    }
}
