/*
 * Shows a playlist view model in the sidebar with a fixed icon, a context menu taken from the
 * composition container, and a tooltip naming the playlist. A binding to the view model's
 * PlaylistName rebuilds the tooltip whenever the name changes, until the item is disposed.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using EvdaZa;
using Elnolin.Plugins.ExternalPlaylist.Resources;
using Elnolin.Sdk;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Plugins.ExternalPlaylist.ViewModels
{
	public class WMPPlaylistSidebarItem : PlaylistSidebarItem, IDisposable
	{
		private PropertyBinding<string> playlistNameBinding;

		public WMPPlaylistSidebarItem(IPlaylistViewModel viewModel)
			: base("pack://application:,,,/MediaHub.Sdk;Component/Resources/Icons/music_playlist_WMP_16.png", viewModel)
		{
			// If no export matches this contract name, the item is left without a context menu.
			ContextMenu = CompositionHelper.Default.Container.GetExportedValueOrDefault<ContextMenu>("ExternalPlaylistSidebarItem.ContextMenu");

			playlistNameBinding = new PropertyBinding<string>(viewModel, "PlaylistName");
			playlistNameBinding.ValueChanged += playlistNameBinding_ValueChanged;

			//Set tooltip text
			ToolTip = string.Format(CultureInfo.CurrentCulture, Strings.IDS_EXTERNALPLAYLISTPLUGIN_TOOLTIP_WMP, playlistNameBinding.Value);
		}

		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Not necessary - outparam")]
		private void playlistNameBinding_ValueChanged(object sender, PropertyChangedEventArgs<string> e)
		{
			// Formats from the event's new value, not by rereading the binding.
			ToolTip = string.Format(CultureInfo.CurrentCulture, Strings.IDS_EXTERNALPLAYLISTPLUGIN_TOOLTIP_WMP, e.NewValue);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(Boolean disposing)
		{
			// Clearing the field afterwards makes a second Dispose call do nothing.
			if (disposing && playlistNameBinding != null)
			{
				playlistNameBinding.Dispose();
				playlistNameBinding = null;
			}
		}
	}
}
