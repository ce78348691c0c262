/*
 * Backs the music search view, a CommonBrowsingView whose list is exposed through ContentView;
 * clicking a group's header button selects or deselects that group's items, and Control or Shift
 * makes the change additive.
 */
using MiniHub.Properties;
using EvdaZa.Extensions;
using Elnolin.Sdk;
using Elnolin.Sdk.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace MiniHub.Views
{
	[ExportView("MainViewMode.MusicSearch"), PartCreationPolicy(CreationPolicy.NonShared)]
	public partial class MusicSearchView : CommonBrowsingView
	{
		public MusicSearchView() {
			InitializeComponent();
		}

		protected override ListBox ContentView
		{
			get { return contentView; }
		}

		private void Button_PreviewMouseLeftButtonDown( object sender, MouseButtonEventArgs e ) {
			Button button = sender as Button;
			if (button != null) {
				var group = (System.Windows.Data.CollectionViewGroup)button.DataContext;
				// Either Control or Shift sets this flag.
				bool shiftPressed = (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) != 0;

				// An empty group also yields true and takes the first branch.
				bool containsAll = group.Items.All( item => contentView.SelectedItems.Contains( item ) );

				if (containsAll) {
					// Only this group's items are deselected; other selected items stay.
					if (shiftPressed) {
						foreach (var item in group.Items) {
							contentView.SelectedItems.Remove( item );
						}
					} else {
						contentView.SelectedItems.Clear();
						contentView.SetSelectedItemCollection( group.Items );
						return;
					}
				} else {
					// Without a modifier the group replaces the current selection; with one it is
					// added.
					if (!shiftPressed) {
						contentView.SelectedItems.Clear();
					}
					foreach (object item in group.Items) {
						contentView.SelectedItems.Add( item );
					}
				}
			}
		}
	}
}
