using System;

namespace Ellemex.Recode.Helper
{
    /// <summary>
    /// Contains the property data reported by an INotifyPropertyChanging implementation.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PropertyChangedEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Gets or sets the old value.
        /// </summary>
        /// <value>
        /// The old value.
        /// </value>
        public T OldValue { get; internal set; }

        /// <summary>
        /// Gets or sets the new value.
        /// </summary>
        /// <value>
        /// The new value.
        /// </value>
        public T NewValue { get; internal set; }
    }
}
