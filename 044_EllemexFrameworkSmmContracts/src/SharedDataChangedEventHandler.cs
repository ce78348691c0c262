/*
 * Declares the shape of shared-data change callbacks: a sender object plus plain EventArgs.
 */
using System;

namespace Ellemex.Framework.SmmContracts
{
    public delegate void SharedDataChangedEventHandler(
        object sender, 
        EventArgs eventArguments);
}
