using System;
using System.Collections.Generic;
using BurnAPILib;

namespace Ellemex.Framework.Burn.BurnAPIModel
{
	/// <summary>
	/// Wrapper class for BurnAPIs IDataCompilation
	/// </summary>
	public class DataCompilation : AbstractCompilation, Burn.ViewModel.IDataCompilation
	{
		readonly VXSTree tree;
		bool isPopulating;

		/// <summary>
		/// Creates a new instance of this class.
		/// This will trigger the instanciation of the corresponding BurnAPI Component.
		/// </summary>
		internal DataCompilation() : base(new BurnAPILib.DataCompilation())
		{
			// The tree is built in the constructor, so it captures the constructing thread's
			// dispatcher.
			tree = new VXSTree((BurnAPILib.DataCompilation)PhysicalCompilation, this);
		} // std-CTOR

		#region IDataCompilation Member
		/// <summary>
		/// The root node
		/// </summary>
		/// <value>the Root node as returned by the BurnEngine Compilation.</value>
		public Burn.ViewModel.IVXSFolderNode RootNode
		{
			get { return tree.RootNode; }
		} // property RootNode

		/// <summary>
		/// the volume label
		/// </summary>
		public string VolumeLabel
		{
			get 
			{
				BurnAPILib.IDataCompilation myCompiler = this.PhysicalCompilation as BurnAPILib.IDataCompilation;
				// Without an engine data compilation the label reads as empty and writes are
				// silently ignored.
				if (myCompiler != null)
					return (myCompiler.FSSettings.VolumeName);
				else
					return ("");
			} // property get
			set
			{
				BurnAPILib.IDataCompilation myCompiler = this.PhysicalCompilation as BurnAPILib.IDataCompilation;
				if (myCompiler != null)
				{
					myCompiler.FSSettings.VolumeName = value;
					// The notification is raised only when the engine compilation accepted the new
					// name.
					ReportPropertyChanged("VolumeLabel");
				} // if
			} // property set
		} // property VolumeLabel

		/// <summary>
		/// checks if the disc is multi session or not.
		/// </summary>
		public bool IsMultiSession
		{
			get { return (false); }
			// Multi-session is always false and can't be switched on; any write throws.
			set { throw new NotSupportedException(); }
		} // property IsMultisession
	
		/// <summary>
		/// Flag that determines if the tree is currently populating.
		/// Even is a callback is doing work.
		/// </summary>
		public bool IsPopulating
		{
			internal set
			{
				// Repeated writes of the same value raise no change notification.
				if (isPopulating != value)
				{
					isPopulating = value;
					ReportPropertyChanged("IsPopulating");
				} // if modification
			} // set isPopulating
			get { return isPopulating; }
		} // property IsPopulating
		#endregion

		#region ICompilation Member
		/// <summary>
		/// returns an empty set indicating "no media types supported"
		/// </summary>
		public override HashSet<Burn.ViewModel.MediaType> SupportedMediaTypes
		{
			// A new empty set on every read, so callers may change it without touching this
			// compilation.
			get { return new HashSet<Burn.ViewModel.MediaType>(); }
		} // get property
		
		/// <summary>
		/// We can burn with defaults.
		/// Don't burn while the tree is still populating.
		/// </summary>
		/// <param name="context">not used</param>
		/// <returns>true, if the tree is not populating; false otherwise</returns>
		public override bool CanBurn(Burn.ViewModel.BurnContext context)
		{
			// The context is ignored; only an ongoing tree population blocks burning.
			return (!this.IsPopulating);
		} // CanBurn
		#endregion
	} // class DataCompilation
} // namespace
