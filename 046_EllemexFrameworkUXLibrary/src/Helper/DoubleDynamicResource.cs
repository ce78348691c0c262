using System;
using System.Windows;
using System.Windows.Controls;

namespace Ellemex.Framework.UXLibrary.Helper {
	/// <summary>
	/// Double dynamic resource for arbitrary resource values.
	/// </summary>
	public class DoubleDynamicResource : DoubleDynamicResourceBase<object> {}
}
