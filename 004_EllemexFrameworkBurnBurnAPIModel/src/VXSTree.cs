using System.Threading;
using BurnAPILib;

namespace Ellemex.Framework.Burn.BurnAPIModel
{
	using Ellemex.Framework.Burn.ViewModel;
	using System.Linq;
	using System.Windows.Threading;

	/// <summary>
	/// Provides a way to walk a tree.
	/// </summary>
	class VXSTree
	{
		private readonly VXSFolder rootNode;
		readonly DataCompilation dataCompilation;
		/// <summary>
		/// Counts overlapping population jobs; IsPopulating stays true while it is above zero.
		/// </summary>
		private int populatingRefCount;

		/// <summary>
		/// Sets up the CTOR.
		/// </summary>
		/// <param name="bapiCompilation">the compilation library which has been set.</param>
		/// <param name="dataCompilation">The compilation</param>
		internal VXSTree(BurnAPILib.IDataCompilation bapiCompilation, DataCompilation dataCompilation)
		{
			this.rootNode = new VXSFolder(this, bapiCompilation.RootNode, null);
			this.dataCompilation = dataCompilation;
			// Captured on the constructing thread so that work started from engine callbacks can
			// be marshalled back to it.
			this.Dispatcher = Dispatcher.CurrentDispatcher;
		} // std-CTOR

		/// <summary>
		/// the root node.
		/// </summary>
		/// <value>get-only</value>
		internal VXSFolder RootNode
		{
			get { return (rootNode); }
		} // property RootNode

		/// <summary>
		/// the dispatcher mechanism to call from within the
		/// BurnEngine callback.
		/// </summary>
		internal Dispatcher Dispatcher
		{
			get;
			private set;
		} // property Dispatcher

		/// <summary>
		/// increments the reference count.
		/// </summary>
		internal void BeginPopulating()
		{
			// Only the change from 0 to 1 sets the flag, so nested or parallel begins notify only
			// once.
			if (Interlocked.Increment(ref populatingRefCount) == 1)
				dataCompilation.IsPopulating = true;
		} // BeginPopulating()

		/// <summary>
		/// Indicates that the tree stops populating...
		/// </summary>
		internal void EndPopulating()
		{
			// Every BeginPopulating needs exactly one matching call here; an extra call drops the
			// count below zero and the flag then stays false through the next begin.
			if (Interlocked.Decrement(ref populatingRefCount) == 0)
				dataCompilation.IsPopulating = false;
		}
	} // class VXSTree
} // namespace
