using System;
using Ellemex.Framework.Toolkit;

namespace Ellemex.DeviceManagerLibrary
{
    /// <summary>
    /// Specifies the DB update event arguments.
    /// </summary>
    public class DBUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// DBUpdateEventArgs constructor.
        /// </summary>
        /// <param name="type">Type of the event, it could be none,already,searched,failed, etc.</param>
        public DBUpdateEventArgs(DBUpdateEventType type)
        {
            // The event type is fixed at construction, because the setter is private and nothing
            // else in this class assigns it.
            EventType = type;
        }
        
        /// <summary>
        /// Gets the event type.
        /// </summary>
        public DBUpdateEventType EventType{ get; private set; }
    }
}
