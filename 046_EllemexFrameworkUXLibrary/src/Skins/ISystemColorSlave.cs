/*
 * Internal contract whose implementers react to a system color change.
 */
using Microsoft.Win32;

namespace Ellemex.Framework.UXLibrary.Skins
{
    internal interface ISystemColorSlave
	{
		void SystemColorsChanged ();
	}
}
