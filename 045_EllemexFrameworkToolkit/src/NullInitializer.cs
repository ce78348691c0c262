using System;
using System.Collections.Generic;

namespace Ellemex.Framework.Toolkit
{
    /// <summary>
    /// Special class for the base element of hierarchy, which does nothing. It does nothing, but it
    /// is essential for the architecture to work.
    /// </summary>
    public class NullInitializer : EllemexWpfInitializerBase
    {
        /// <summary>
        /// An empty sequence, not null, so the base loops simply run zero times.
        /// </summary>
        protected override IEnumerable<Lazy<IEllemexWpfInitializer>> Parents
        {
            get { return new Lazy<IEllemexWpfInitializer>[] { }; }
        }
    }
}
