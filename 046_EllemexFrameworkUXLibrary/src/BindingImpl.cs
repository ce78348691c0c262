/*
 * Wraps a WPF BindingBase so that a target dependency property gets bound instead of set; Assign
 * calls SetBinding, and no auxiliary elements are yielded.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;

namespace Ellemex.Framework.UXLibrary
{
	[System.Diagnostics.DebuggerDisplay("Binding {binding}")]
	internal class BindingImpl : PlainImpl
	{
		public BindingImpl(BindingBase sourceBinding)
		{ binding = sourceBinding; }

		public BindingBase binding { get; protected set; }

		#region impl
		public override void Assign(FrameworkElement fe, DependencyProperty dp)
		{ fe.SetBinding(dp, binding); }

		public override IEnumerable<FrameworkElement> AuxilliaryElements
		{ get { yield break; } }
		#endregion
	}
}
