/*
 * MEF part that collects taskbar items exported for the face browsing view mode that carry a Prio1
 * entry, sorted by Priority, into a static list, then raises a static event.
 * CreateAdditionalPrio1Button later builds controls from that list into a given panel. Because the
 * state is static, callers need no reference to the part. Before composition Prio1Items is null,
 * so callers should check IsImportsSatisfied or wait for ItemsImported.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Elnolin.Plugins;
using Elnolin.Plugins.FaceRecognition;
using Elnolin.Sdk.Attributes;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;
using Elnolin.Sdk.Composition;
using Elnolin.Sdk.Controls;

namespace Elnolin.Plugins.FaceRecognition.Helpers
{
	[Export("Core.MainViewModel.Observer", typeof(object))]
	public class FacesTaskbarCompositeHelper : IPartImportsSatisfiedNotification
	{
		/// <summary>
		/// With recomposition allowed, MEF calls OnImportsSatisfied again when exports change,
		/// which rebuilds the static list.
		/// </summary>
		[ImportMany(AllowRecomposition = true)]
		IList<Lazy<ITaskbarItem, IExportViewModeMetadata>> TaskbarItems = new List<Lazy<ITaskbarItem, IExportViewModeMetadata>>();

		public static bool IsImportsSatisfied
		{
			get;
			set;
		}

		static IEnumerable<ITaskbarItem> faceExternalItems = null;

		public static IEnumerable<ITaskbarItem> Prio1Items
		{
			get { return faceExternalItems; }
		}

		/// <summary>
		/// Called when the imports have been satisfied.
		/// </summary>
		/// <remarks>Occurs after all imports have been set but before exports are retrieved.</remarks>
		public void OnImportsSatisfied()
		{
			// ToList takes a snapshot and creates each lazy value now; items without Prio1 are
			// excluded and the rest are ordered by ascending Priority.
			faceExternalItems =
				(from l in TaskbarItems
				 where l.Metadata.ViewMode == "MainViewMode.FaceBrowsing" &&
					 l.Value.Prio1 != null
				 orderby l.Value.Prio1.Priority
				 select l.Value).ToList();

			IsImportsSatisfied = true;
			if (ItemsImported != null)
			{
				// The sender is null because the event is static.
				ItemsImported(null, System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// Occurs when items are imported by the composition engine.
		/// </summary>
		public static event EventHandler ItemsImported;

		/*
		 * Creates items for taskbar row 1 at the right side after the media line
		 */
		public static void CreateAdditionalPrio1Button(Panel panel, object dataContext)
		{
			// Before imports are satisfied, nothing is added.
			if (panel == null || Prio1Items == null)
			{
				return;
			}

			foreach (var item in Prio1Items)
			{
				var prio1 = item.Prio1;
				if (prio1 == null)
				{
					continue;
				}

				if (prio1.BalloonTipFactories != null)
				{
					foreach (var balloonTipFactory in prio1.BalloonTipFactories)
					{
						// Balloon tips are added ahead of their button in the panel's children.
						panel.Children.Add(balloonTipFactory.Create(dataContext));
					}
				}

				var control = prio1.Factory.Create(dataContext);
				// At width 90 the control follows the ancestor TaskbarButtonBar's ButtonWidth; at
				// 44 it gets a fixed margin instead.
				if (prio1.ButtonWidth == 90)
				{
					control.SetBinding(FrameworkElement.WidthProperty,
						new Binding("ButtonWidth")
						{
							RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
							{
								AncestorType = typeof(TaskbarButtonBar)
							}
						});
				}
				if (prio1.ButtonWidth == 44)
				{
					control.Margin = new Thickness(8, 2, 0, 0);
				}
				panel.Children.Add(control);
			}
		}
	}
}
