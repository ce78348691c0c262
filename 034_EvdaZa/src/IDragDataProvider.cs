/*
 * Builds the DataObject carrying the given items during a drag.
 */
using System.Collections.Generic;
using System.Collections;
using System.Windows;


namespace EvdaZa
{
    public interface IDragDataProvider
    {
        DataObject Create(IList items);
    }
}
