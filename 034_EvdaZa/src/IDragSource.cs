/*
 * Exposes the list of items a drag takes from this source.
 */
using System.Collections.Generic;
using System.Collections;

namespace EvdaZa
{
    public interface IDragSource
    {
        IList Items { get; }
    }

}
