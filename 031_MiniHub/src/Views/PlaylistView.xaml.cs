/*
 * Backs the playlist editing view, a non-shared exported view part that hands its own list control
 * to the CommonBrowsingView base through ContentView.
 */
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Elnolin.Sdk;
using Elnolin.Sdk.Attributes;

namespace MiniHub.Views
{
	[ExportView("MainViewMode.PlaylistEdit"), PartCreationPolicy(CreationPolicy.NonShared)]
	public partial class PlaylistView : CommonBrowsingView
	{
		public PlaylistView() {
			InitializeComponent();
		}

		protected override ListBox ContentView
		{
			get { return contentView; }
		}
	}
}
