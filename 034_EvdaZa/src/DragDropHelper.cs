using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using EvdaZa.Extensions;


namespace EvdaZa
{
	/// <summary>
	/// Implements the drag and drop capabilities of a ListBox by extending the ListBox class using 
	/// attached properties.
	/// </summary>
	public class DragDropHelper
	{
		/// <summary>
		/// A single shared instance holds all drag state, so only one drag is tracked at a time
		/// across every attached element.
		/// </summary>
		private static readonly DragDropHelper instance = new DragDropHelper();

		private DraggedAdorner draggedAdorner;
		private UIElement topWindow;
		private int? lastClickTime;
		private Point initialMouseClickPosition;
		private IList selectedSourceItems;
		private FrameworkElement sourceControl;
		private FrameworkElement sourceItemContainer;
		private FrameworkElement draggedUIElement;
		private bool hasMouseClickBeenSwallowed;
		private FrameworkElement targetElement;
		private ItemsControl targetItemsControl;
		private IList itemsToSelect;
		/// <summary>
		/// 0 refuses the drop, 1 accepts it with the insertion marker, 2 accepts it without the
		/// marker.
		/// </summary>
		private int canDrop;
		private DependencyObject scroller;
		private Vector scrollVelocity;
		private bool isApplicationLocalDragDrop;
		private bool isScrollAnimationInitialized;
		/// <summary>
		/// Tags injected mouse events so the preview handler can recognize them; the value is the
		/// current millisecond.
		/// </summary>
		private IntPtr simulatedClickId = (IntPtr)DateTime.Now.Millisecond;
		private int indexToSelect = -1;
		/// <summary>
		/// -1 means no drop is waiting for selection.
		/// </summary>
		private int itemsCountBeforeDropOperation = -1;
		private int supposedItemsCountAfterDropOperation = -1;
		private SimpleInsertion insertionProcessor = new SimpleInsertion();
		private DoubleAnimation scrollHorizontalAnimation = new DoubleAnimation();
		private DoubleAnimation scrollVerticalAnimation = new DoubleAnimation();
		private Storyboard scrollStoryboard = new Storyboard();

		static DragDropHelper()
		{
			Diagnostics.Trace.SetMark(typeof(DragDropHelper).FullName + " (.cctor)");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DragDropHelper"/> class.
		/// </summary>
		protected DragDropHelper()
		{
			Diagnostics.Trace.SetMark(GetType().FullName + " (.ctor)");
		}

		private static DragDropHelper Instance
		{
			get { return instance; }
		}

		public static event EventHandler<DropTargetEventArgs> DropTargetChanged;

		#region IsDragSource Attached Property
		public static readonly DependencyProperty IsDragSourceProperty =
			DependencyProperty.RegisterAttached(
				"IsDragSource",
				typeof(bool),
				typeof(DragDropHelper),
				new UIPropertyMetadata(false, IsDragSourceChanged));

		public static bool GetIsDragSource(DependencyObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			return (bool)obj.GetValue(IsDragSourceProperty);
		}

		public static void SetIsDragSource(DependencyObject obj, bool value)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			obj.SetValue(IsDragSourceProperty, value);
		}

		private static void IsDragSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			FrameworkElement sourceElement = obj as FrameworkElement;
			if (sourceElement != null)
			{
				// Handlers are added on true and removed on false. Setting true twice subscribes
				// twice.
				if (object.Equals(e.NewValue, true))
				{
					// Make sure we know when user intentions
					sourceElement.MouseLeftButtonDown += Instance.DragSource_MouseLeftButtonDown;
					sourceElement.PreviewMouseLeftButtonDown += Instance.DragSource_PreviewMouseLeftButtonDown;
					sourceElement.PreviewMouseLeftButtonUp += Instance.DragSource_PreviewMouseLeftButtonUp;
					sourceElement.PreviewMouseMove += Instance.DragSource_PreviewMouseMove;
				}
				else
				{
					// Make sure we know when user intentions
					sourceElement.MouseLeftButtonDown -= Instance.DragSource_MouseLeftButtonDown;
					sourceElement.PreviewMouseLeftButtonDown -= Instance.DragSource_PreviewMouseLeftButtonDown;
					sourceElement.PreviewMouseLeftButtonUp -= Instance.DragSource_PreviewMouseLeftButtonUp;
					sourceElement.PreviewMouseMove -= Instance.DragSource_PreviewMouseMove;
				}
			}
		}
		#endregion IsDragSource Attached Property

		#region IsDropTarget Attached Property
		[TypeConverter(typeof(EnumValueConverter<TargetType>))]
		public static readonly DependencyProperty IsDropTargetProperty =
			DependencyProperty.RegisterAttached(
				"IsDropTarget",
				typeof(TargetType),
				typeof(DragDropHelper),
				new UIPropertyMetadata(TargetType.None, IsDropTargetChanged));

		public static TargetType GetIsDropTarget(DependencyObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			return (TargetType)obj.GetValue(IsDropTargetProperty);
		}

		public static void SetIsDropTarget(DependencyObject obj, TargetType value)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			obj.SetValue(IsDropTargetProperty, value);
		}

		private static void IsDropTargetChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			FrameworkElement targetElement = obj as FrameworkElement;
			// A non-ItemsControl passes only for the five listed types; any other type fails the
			// assertion.
			if (!(targetElement is ItemsControl))
			{
				System.Diagnostics.Trace.Assert(e.NewValue.Equals(TargetType.ShowContent) || e.NewValue.Equals(TargetType.Simple) || e.NewValue.Equals(TargetType.Explicit) || e.NewValue.Equals(TargetType.External)|| e.NewValue.Equals(TargetType.ShowHover),
					string.Format(System.Globalization.CultureInfo.InvariantCulture, "Type {0} requires an ItemsControl as target", e.NewValue.ToString()));
			}

			if (targetElement != null)
			{
				if (object.Equals(e.NewValue, TargetType.None))
				{
					targetElement.AllowDrop = false;
					targetElement.PreviewDrop -= Instance.DropTarget_PreviewDrop;
					targetElement.PreviewDragEnter -= Instance.DropTarget_PreviewDragEnter;
					targetElement.DragEnter -= Instance.DropTarget_DragEnter;
					targetElement.PreviewDragOver -= Instance.DropTarget_PreviewDragOver;
					targetElement.PreviewDragLeave -= Instance.DropTarget_PreviewDragLeave;
				}
				else
				{
					targetElement.AllowDrop = true;
					targetElement.PreviewDrop += Instance.DropTarget_PreviewDrop;
					targetElement.PreviewDragEnter += Instance.DropTarget_PreviewDragEnter;
					targetElement.DragEnter += Instance.DropTarget_DragEnter;
					targetElement.PreviewDragOver += Instance.DropTarget_PreviewDragOver;
					targetElement.PreviewDragLeave += Instance.DropTarget_PreviewDragLeave;
				}
			}
		}

		private void CreateInsertionProcessor()
		{
			if (targetElement == null)
			{
				return;
			}
			
			// Reads IsDropSource, not IsDragSource.
			var isDragSource = GetIsDropSource(targetElement);
			// A target that is also a drop source and shares its DataContext with the source
			// control always gets the position adorner, whatever its target type.
			if (isDragSource && sourceControl != null && sourceControl.DataContext != null && sourceControl.DataContext.Equals(targetElement.DataContext))
			{
				insertionProcessor = new AdornedInsertion(InsertionAdorner.Create);
			}
			else
			{
				var dropTarget = GetIsDropTarget(targetElement);
				if (dropTarget == TargetType.Scrollable)
				{
				   insertionProcessor = new ScrollableInsertion();
				}
				else if (dropTarget == TargetType.ShowPosition)
				{
					insertionProcessor = new AdornedInsertion(InsertionAdorner.Create);
				}
				else if (dropTarget == TargetType.ShowContent)
				{
					insertionProcessor = new AdornedInsertion(InsertionAdornerContent.Create);
				}
				else if (dropTarget == TargetType.ShowHover)
				{
					insertionProcessor = new HoveringAdorner();
				}
				else
				{
					insertionProcessor = new SimpleInsertion();
				}
			}
		}
		#endregion IsDropTarget Attached Property

		#region IsDropSource Attached Property

		public static readonly DependencyProperty IsDropSourceProperty = DependencyProperty.RegisterAttached(
			"IsDropSource", typeof(bool), typeof(DragDropHelper), new UIPropertyMetadata(false));

		public static bool GetIsDropSource(DependencyObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			return (bool)obj.GetValue(IsDropSourceProperty);
		}

		public static void SetIsDropSource(DependencyObject obj, bool value)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			obj.SetValue(IsDropSourceProperty, value);
		}
		#endregion IsDropSource Attached Property

		#region DragDropTemplate Attached Property

		public static readonly DependencyProperty DragDropTemplateProperty =
			DependencyProperty.RegisterAttached(
				"DragDropTemplate",
				typeof(DataTemplate),
				typeof(DragDropHelper),
				new UIPropertyMetadata(null));

		public static DataTemplate GetDragDropTemplate(DependencyObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			return (DataTemplate)obj.GetValue(DragDropTemplateProperty);
		}

		public static void SetDragDropTemplate(DependencyObject obj, DataTemplate value)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			obj.SetValue(DragDropTemplateProperty, value);
		}
		#endregion DragDropTemplate Attached Property

		#region IsDraggingBlocked Attached Property

		public static readonly DependencyProperty IsDraggingBlockedProperty =
			DependencyProperty.RegisterAttached(
				"IsDraggingBlocked",
				typeof(bool),
				typeof(DragDropHelper),
				new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

		public static bool GetIsDraggingBlocked(DependencyObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			return (bool)obj.GetValue(IsDraggingBlockedProperty);
		}

		public static void SetIsDraggingBlocked(DependencyObject obj, bool value)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			obj.SetValue(IsDraggingBlockedProperty, value);
		}
		#endregion IsDraggingBlocked Attached Property

		#region IsValidDragSource Attached Property

		public static readonly DependencyProperty IsValidDragSourceProperty =
			DependencyProperty.RegisterAttached(
				"IsValidDragSource",
				typeof(bool),
				typeof(DragDropHelper));

		public static bool GetIsValidDragSource(DependencyObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			return (bool)obj.GetValue(IsValidDragSourceProperty);
		}

		public static void SetIsValidDragSource(DependencyObject obj, bool value)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			obj.SetValue(IsValidDragSourceProperty, value);
		}
		#endregion IsValidDragSource Attached Property

		#region VerticalOffsetHelper

		/// <summary>
		/// Gets the drag and drop orientation of a target control, resolving it from the items panel if it is not set.
		/// </summary>
		/// <param name="targetControl">The item with the view, being the container for the scroll orientation. Frequently the control who got the Orientation set.</param>
		/// <param name="itemContainer">The rather inner target e.g. the item that is dropped on or nearest to. Maybe control itself.</param>
		/// <returns>Orientation indicated for the dragged items' scroll behaviors which could be both</returns>
		public static DragDropOrientations GetOrientation(ItemsControl targetControl, DependencyObject itemContainer)
		{
			if (targetControl == null)
			{
				throw new ArgumentNullException("targetControl");
			}
			DragDropOrientations orientation = (DragDropOrientations)targetControl.GetValue(OrientationProperty);
			if (orientation == DragDropOrientations.None && itemContainer != null)
			{
				// resolve automatic set of behaviors
				orientation = DragDropOrientations.BothVertical;
				// With no explicit orientation, the orientation is taken by reflection from the
				// panel's Orientation property; panels without one default to BothVertical. The
				// container's parent must be a Panel.
				Panel panel = VisualTreeHelper.GetParent(itemContainer) as Panel;
				PropertyInfo orientationProperty = panel.GetType().GetProperty("Orientation");
				if (orientationProperty != null)
				{
					Orientation o = (Orientation)orientationProperty.GetValue(panel, null);
					if (o == Orientation.Horizontal)
					{
						orientation = DragDropOrientations.BothHorizontal;
					}
				}
			}
			return orientation;
		}

		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.RegisterAttached(
			"Orientation",
			typeof(DragDropOrientations),
			typeof(DragDropHelper),
			new UIPropertyMetadata(DragDropOrientations.None));

		/// <summary>
		/// Gets the drag and drop orientation.
		/// </summary>
		/// <param name="obj">dependency object that responds to dependency properties.</param>
		/// <returns>The orientation</returns>
		public static DragDropOrientations GetOrientation(DependencyObject obj)
		{
			if (obj == null)
			{
				throw new System.ArgumentNullException("obj");
			}

			return (DragDropOrientations)obj.GetValue(OrientationProperty);
		}

		/// <summary>
		/// Sets the drag and drop orientation.
		/// </summary>
		/// <param name="obj">dependency object that responds to dependency properties.</param>
		/// <param name="value">The orientation to set.</param>
		public static void SetOrientation(DependencyObject obj, DragDropOrientations value)
		{
			if (obj == null)
			{
				throw new System.ArgumentNullException("obj");
			}

			obj.SetValue(OrientationProperty, value);
		}
			#endregion VerticalOffsetHelper

		#region AutoScrollVelocity Attached Property

		public static readonly DependencyProperty AutoScrollVelocityProperty =
			DependencyProperty.RegisterAttached(
				"AutoScrollVelocity",
				typeof(Point),
				typeof(DragDropHelper),
				new UIPropertyMetadata(new Point(1.0, 1.0)));

		public static Point GetAutoScrollVelocity(DependencyObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			return (Point)obj.GetValue(AutoScrollVelocityProperty);
		}

		public static void SetAutoScrollVelocity(DependencyObject obj, Point value)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			obj.SetValue(AutoScrollVelocityProperty, value);
		}

		#endregion AutoScrollVelocity Attached Property

		#region DragDropEffects Attached Property

		public static readonly DependencyProperty DragDropEffectsProperty =
			DependencyProperty.RegisterAttached(
				"DragDropEffects",
				typeof(DragDropEffects),
				typeof(DragDropHelper),
				new UIPropertyMetadata(DragDropEffects.Move | DragDropEffects.Copy));

		public static DragDropEffects GetDragDropEffects(DependencyObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			return (DragDropEffects)obj.GetValue(DragDropEffectsProperty);
		}

		public static void SetDragDropEffects(DependencyObject obj, DragDropEffects value)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			obj.SetValue(DragDropEffectsProperty, value);
		}
		#endregion DragDropEffects Attached Property

		#region Add or Remove AdornerLayer

		/// <summary>
		/// Gets if selection manipulation keys are down.
		/// </summary>
		private static bool AreSelectionModifyersKeysUsed
		{
			// Ctrl or Shift means the user is changing the selection, so no drag is prepared.
			get { return 0 != (System.Windows.Input.Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)); }
		}

		#region DragSource Event Handler

		private void DragSource_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// The MouseLeftButtonDown handler acts only on valid drag sources. When the press hit
			// no item container, it takes the control's SelectedItems as the drag set.
			if (AreSelectionModifyersKeysUsed || !GetIsValidDragSource(e.OriginalSource as DependencyObject))
			{
				return;
			}

			// drag on empty sapce in itemscontrol or sth, e.g. stand alone element
			if (sourceItemContainer == null && sourceControl != null)
			{
				// try set drag source without preliminiary preview mouse left button down to be a hot spot. overwritten below
				var si = sourceControl.GetValue(ListBox.SelectedItemsProperty) as IList;
				if (si != null)
				{
					selectedSourceItems = si;
				}
			}
		}

		private void DragSource_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			#region not interested in the mouse down that is simulated in the the next mouse up

			// Mouse events raised by the synthetic clicks in PreviewMouseLeftButtonUp carry
			// simulatedClickId as extra info; they are ignored here so they do not begin a new
			// drag.
			IntPtr extraInformation = NativeMethods.GetMessageExtraInfo();
			if (extraInformation == simulatedClickId)
			{
				return;
			}

			#endregion not interested in the mouse down that is simulated in the the next mouse up

			#region potential drag

			selectedSourceItems = null;

			if (GetIsDraggingBlocked(e.OriginalSource as DependencyObject))
			{
				return;
			}

			// check for doubleclick
			if (lastClickTime.HasValue && e.Timestamp - lastClickTime.Value < NativeMethods.GetDoubleClickTime())
			{
				// handle double click
				MouseButtonEventArgs doubleClickEvent =
					new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, e.ChangedButton, e.StylusDevice);
				doubleClickEvent.RoutedEvent = Control.MouseDoubleClickEvent;
				((UIElement)e.OriginalSource).RaiseEvent(doubleClickEvent);
			}
			else
			{
				// remember first click
				lastClickTime = e.Timestamp;

				// prepare dragdrop
				sourceControl = (FrameworkElement)sender;
				topWindow = (UIElement)sourceControl.FindTopAncestor();
				initialMouseClickPosition = e.GetPosition(topWindow);
				draggedUIElement = e.OriginalSource as FrameworkElement;

				// try to get selection for the dragged source element from view model...
				var dragSource = sourceControl.DataContext as IDragSource;
				var itemsControl = sourceControl as ItemsControl;

				if (itemsControl != null)
				{
					//... or selection from the sources control. 
					sourceItemContainer = itemsControl.GetItemContainer(e.OriginalSource as DependencyObject);
					if (sourceItemContainer == null)
					{
						return;
					}

					// A press on an unselected item is left alone so normal selection happens and
					// no drag starts.
					if (!Selector.GetIsSelected(sourceItemContainer))
					{
						// user selects item
						return;
					}

					// user has selected items and wants to drag them
					e.Handled = hasMouseClickBeenSwallowed = true;
				}
				else if (dragSource != null)
				{
					if (draggedUIElement == null)
					{
						return;
					}

					// if they are selected while mouse is down default selects only one
					object item = draggedUIElement.DataContext;
					if (!dragSource.Items.Contains(item))
					{
						// user selects item
						return;
					}

					// user has selection and wants to drag it. prevent button click, selection change...
					e.Handled = hasMouseClickBeenSwallowed = true;
				}
				else
				{
					System.Diagnostics.Trace.Fail("No ItemsControl - ViewModel must implement IDragSource");
				}
			}
			#endregion potential drag
		}

		private void DragSource_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			#region prepare drag and drop

			if (sourceControl == null)
			{
				return;
			}

			// user hasn't touched selection but wants to drag it
			if (selectedSourceItems == null &&
				DragDropUtilities.IsMovementBigEnough(initialMouseClickPosition, e.GetPosition(topWindow)))
			{
				if (sourceItemContainer != null)
				{					 
					selectedSourceItems = sourceControl.GetValue(ListBox.SelectedItemsProperty) as IList;
				}
				else
				{
					// try get selection from view model
					var dragSource = sourceControl.DataContext as IDragSource;
					if (dragSource != null && draggedUIElement != null)
					{
						object item = draggedUIElement.DataContext;
						if (item != null && dragSource.Items.Contains(item))
						{
							selectedSourceItems = dragSource.Items;
						}
					}
				}
			}

			#endregion prepare drag and drop

			#region start drag and drop

			if (selectedSourceItems != null &&
				DragDropUtilities.IsMovementBigEnough(initialMouseClickPosition, e.GetPosition(topWindow)))
			{
				// ensure order of dragging 
				ItemsControl itemsControl = sourceControl as ItemsControl;
				if (itemsControl != null)
				{
					IList dragItems = selectedSourceItems;
					var sortedDragItems = new List<object>(dragItems.Count);
					foreach (var item in itemsControl.Items)
					{
						if (dragItems.Contains(item))
						{
							sortedDragItems.Add(item);
						}
					}
					selectedSourceItems = sortedDragItems;
				}

				IList dragData = selectedSourceItems;
				var modelSource = sourceControl.DataContext as IDragSource;
				// A view model that implements IDragSource supplies the payload in place of the
				// sorted selection.
				if (modelSource != null)
				{
					dragData = modelSource.Items;
				}

				DataObject dataObject = null;
				var dataProvider = sourceControl.DataContext as IDragDataProvider;
				if (dataProvider != null)
				{
					dataObject = dataProvider.Create(dragData);
					if (dataObject == null)
					{
						System.Diagnostics.Trace.Fail("IDragDataProvider failed to create a DataObject");
						dataObject = new DataObject();
					}
				}
				else
				{
					dataObject = new DataObject(typeof(DragDropHelper), dragData);
				}

				// The top window accepts drops during the drag so its handlers can refuse drops
				// outside targets and keep the preview following the pointer. Its original
				// AllowDrop value is restored afterwards.
				bool oldAllowDrop = topWindow.AllowDrop;
				topWindow.AllowDrop = true;
				topWindow.DragEnter += TopWindow_DragEnter;
				topWindow.DragOver += TopWindow_DragOver;
				topWindow.DragLeave += TopWindow_DragLeave;

				DragDropEffects allowedEffects = (DragDropEffects)sourceControl.GetValue(DragDropEffectsProperty);

				InitScrollAnimation();
				isApplicationLocalDragDrop = true;

				try
				{
					// DoDragDrop blocks until the drop ends or is cancelled; all the cleanup below
					// runs after it returns.
					DragDrop.DoDragDrop((DependencyObject)sender, dataObject, allowedEffects);
				}
				catch (ArgumentNullException ex)
				{
					ex.Assert();
				} 
				catch (System.Runtime.InteropServices.COMException ex)
				{
					ex.Assert();
				}

				RemoveDraggedAdorner();
				StopScrollAnimation();

				topWindow.AllowDrop = oldAllowDrop;
				topWindow.DragEnter -= TopWindow_DragEnter;
				topWindow.DragOver -= TopWindow_DragOver;
				topWindow.DragLeave -= TopWindow_DragLeave;

				selectedSourceItems = null;
				sourceControl = null;
				isApplicationLocalDragDrop = false;

				hasMouseClickBeenSwallowed = false;

				// drag leave or mouse up is sent first
				e.Handled = true;

				// this time new drag is started, but old target is not yet notified
				if (DropTargetChanged != null)
				{
					DropTargetChanged(sender, null);
				}
			}

			#endregion start drag and drop
		}

		private void DragSource_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			try
			{
				if (hasMouseClickBeenSwallowed)
				{
					hasMouseClickBeenSwallowed = false;

					// simulate a mouse click
					if (AreSelectionModifyersKeysUsed)
					{
						// selection manipulation by user
						NativeMethods.mouse_event(NativeConstants.MOUSEEVENTF_LEFTDOWN, 0, 0, 0, simulatedClickId);
						NativeMethods.mouse_event(NativeConstants.MOUSEEVENTF_LEFTUP, 0, 0, 0, simulatedClickId);
					}
					else
					{
						var source = e.OriginalSource as FrameworkElement;
						// A Button under the pointer is invoked through its automation peer,
						// because the swallowed press prevented its normal click.
						var currentButton = source.TryFindAncestor<Button>(draggedUIElement, x => true);

						if (currentButton != null)
						{						
							var peer = new ButtonAutomationPeer(currentButton);

							var provider = peer.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
							provider.Invoke();
							e.Handled = true;
							return;
						}
						// no selection manipulation by user. hide this mouse up
						source.RaiseEvent(new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left)
							{RoutedEvent = Mouse.MouseDownEvent});
						source.RaiseEvent(new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left)
							{RoutedEvent = Mouse.MouseUpEvent});
					}

					// dont process in case of single click
					e.Handled = true;
				}
			}
			finally
			{
				sourceControl = null;
				draggedUIElement = null;
				sourceItemContainer = null;
				selectedSourceItems = null;
			}
		}

		#endregion DragSource Event Handler
		#region DropTarget Event Handler

		/// <summary>
		/// If we have a ctrl down we interpret this as copy
		/// </summary>
		private DragDropEffects GetDragDropEffects(DragEventArgs e)
		{
			// Move is possible only inside one application when the source control is the current
			// target and Ctrl is up; every other case is a copy.
			if (e.IsDragSourceInternal() && sourceControl == targetItemsControl)
			{
				if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
				{
					return DragDropEffects.Copy;
				}
				return DragDropEffects.Move;
			}

			// any other item is copied into
			return DragDropEffects.Copy;
		}

		private static IDropTarget TryFindDropTarget(DependencyObject item, object sender)
		{
			while (item != null && item != sender)
			{
				FrameworkElement elem = item as FrameworkElement;

				if (elem != null)
				{
					var dropTarget = elem.DataContext as IDropTarget;
					if (dropTarget != null)
					{
						return dropTarget;
					}
				}
				item = VisualTreeHelper.GetParent(item);
			}

			return null;
		}

		private void DropTarget_PreviewDrop(object sender, DragEventArgs e)
		{
			// Only the element recorded at drag enter handles the drop, so nested targets do not
			// drop twice.
			if (targetElement != sender)
			{
				return;
			}

			// remove adorners
			RemoveDraggedAdorner();
			this.insertionProcessor.RemoveAdorner();

			// get drop target
			HitTestResult result = VisualTreeHelper.HitTest(targetElement, e.GetPosition(targetElement));
			if (result != null)
			{
				var dropTargetType = (TargetType)targetElement.GetValue(IsDropTargetProperty);
				// Explicit, ShowContent and ShowHover take the IDropTarget from the target's own
				// DataContext; other types search upward from the hit element to the sender.
				var dropTarget = dropTargetType != TargetType.Explicit && dropTargetType != TargetType.ShowContent && dropTargetType != TargetType.ShowHover ? TryFindDropTarget(result.VisualHit, sender) : targetElement.DataContext as IDropTarget;
				if (dropTarget != null)
				{
					// No insert position found means target is the drag item itself (AdornedInsertion disallowes such condition) and the items should be simply replaced
					int dropIndex = -1;
					if(insertionProcessor.InsertionIndex != null)
					{
						dropIndex = insertionProcessor.InsertionIndex.Value;
					}
					e.Effects = this.GetDragDropEffects(e);
					dropTarget.Drop(e, dropIndex, insertionProcessor.TargetItem);
				}
			}
		}

		private void DropTarget_PreviewDragEnter(object sender, DragEventArgs e)
		{
			targetElement = (FrameworkElement)sender;
			targetItemsControl = sender as ItemsControl;

			// Set's up insert helper accoring to properties of sender and source and target
			if (targetItemsControl != null)
			{
				targetItemsControl.LayoutUpdated += targetItemsControl_LayoutUpdated;
			}

			// test, what we can do with current drop
			var dropTarget = 
				null as IDropTarget;
			if ( e.Data != null)
			{
				/// Precalculate insertion process IF data is available. Otherwise we might already get an 
				/// AdornerLayer special exception in Adorner add.
				Instance.CreateInsertionProcessor(); 

				HitTestResult result = VisualTreeHelper.HitTest(targetElement, e.GetPosition(targetElement));
				TargetType dropTargetType = TargetType.None;
				if (result != null && result.VisualHit != null)
				{
					dropTargetType = (TargetType)targetElement.GetValue(IsDropTargetProperty);
					dropTarget = dropTargetType != TargetType.Explicit && dropTargetType != TargetType.ShowContent && dropTargetType != TargetType.ShowHover ? TryFindDropTarget(result.VisualHit, sender): targetElement.DataContext as IDropTarget;
					// External targets always accept, without asking any IDropTarget.
					if(dropTargetType == TargetType.External)
					{
						e.Effects = this.GetDragDropEffects(e);
						canDrop = 1;					
					}
					else if (dropTarget != null)
					{
						int dropIndex = -1;
						if (insertionProcessor.InsertionIndex != null)
						{
							dropIndex = insertionProcessor.InsertionIndex.Value;
						}
						e.Effects = this.GetDragDropEffects(e);
						canDrop = dropTarget.CanDrop(e, dropIndex);
					}
					else
					{
						canDrop = 0;
					}
				}

				// dependent on canDrop, show dragged item and maybe additional adorner
				if (canDrop > 0)
				{
					ShowDraggedAdorner(e);

					Vector velocity = insertionProcessor.PrepareAutoScrolling(e, targetElement, dropTargetType);
					SetScrollVelocity(velocity, e);
					// A canDrop value of 2 hides the insertion marker; any other positive value
					// shows it.
					insertionProcessor.ShowAdorner(canDrop != 2);
				}
				else
				{
					e.Effects = DragDropEffects.None;
				}

				// a new target of the drag and drop has arrived
				if (DropTargetChanged != null)
				{
					DropTargetChanged(sender, new DropTargetEventArgs {DropTarget = dropTarget, DragArgs = e});
				}
			}
		}

		private void DropTarget_DragEnter(object sender, DragEventArgs e)
		{
			e.Handled = true;
		}

		private void DropTarget_PreviewDragOver(object sender, DragEventArgs e)
		{
			ShowDraggedAdorner(e);

			// ok?
			if (canDrop > 0)
			{
				var dropTargetType = (TargetType)targetElement.GetValue(IsDropTargetProperty);

				// "copy" dragged item, so mouse cursor is correct
				e.Effects = this.GetDragDropEffects(e);

				// enable auto scolling
				Vector velocity = insertionProcessor.PrepareAutoScrolling(e, targetElement, dropTargetType);
				SetScrollVelocity(velocity, e);

				// show position of new item
				insertionProcessor.UpdateAdornerPosition(canDrop != 2);

				// WORKAROUND: when you dragleave a target element and directly move to another 
				// target control mouse capture is borked (if you do a second move event isn't 
				// even sent). When this happens keep pulsing a timer for stopping the scroll
				// animation with brute force. (-: i've tried all the other ways already ...
				if (!isApplicationLocalDragDrop)
				{
					if (!isScrollAnimationInitialized)
					{
						// DnD to foreign application is the known bug. We have capture before.
						InitScrollAnimation(); // some potential istances before
					}
					stopAnimationTimer.Stop();
					stopAnimationTimer.Start();
				}
			}
			else
			{
				// show that dragged item can't be dropped
				e.Effects = DragDropEffects.None;
			}

			e.Handled = true;
		}

		#region Mousecapture WORKAROUND
		/// <summary>
		/// Static and bound to the dispatcher current when the type initializes, so the helper must
		/// first be touched on the UI thread. The timer stays stopped until PreviewDragOver starts
		/// it.
		/// </summary>
		private static readonly DispatcherTimer stopAnimationTimer =
			new DispatcherTimer(TimeSpan.FromSeconds(0.5), DispatcherPriority.Background, timer_Tick, Dispatcher.CurrentDispatcher);

		private void DropTarget_PreviewDragLeave(object sender, DragEventArgs e)
		{
			// unsubscribe
			if (targetItemsControl != null)
			{
				targetItemsControl.LayoutUpdated -= targetItemsControl_LayoutUpdated;
				targetItemsControl = null;
			}

			// remove adorner
			insertionProcessor.RemoveAdorner();

			// dragged items leave source
			if (sourceControl == null)
			{
				// as long as the uncommon source is given drag visualization is supposed to be shown
				RemoveDraggedAdorner();
			}
		}
		#endregion Mousecapture WORKAROUND

		/// <summary>
		/// needed to select new items after external drop!
		/// </summary>
		private void targetItemsControl_LayoutUpdated(object sender, EventArgs e)
		{
			// this has to be done after layout update to make selection work on new items
			if (indexToSelect != -1)
			{
				System.Collections.IList currentSelectableItems = targetItemsControl.GetValue(ListBox.SelectedItemsProperty) as System.Collections.IList; // some presenters have now SelectedItemsProperty - but should be consider as ItemsControls
				if ( currentSelectableItems != null)
				{
					var selectionMode = (SelectionMode)targetItemsControl.GetValue(ListBox.SelectionModeProperty);
					// Single selection, or a drop that recorded no expected count, falls back to
					// selecting one item by index.
					if (selectionMode == SelectionMode.Single || supposedItemsCountAfterDropOperation == -1)
					{
						targetItemsControl.SetValue(Selector.SelectedIndexProperty, indexToSelect);
					}
					else
					{
						// multiple items or extended selection
						if (currentSelectableItems.Count > 0)
						{
							currentSelectableItems.Clear();
						}

						if (targetItemsControl.HasItems)
						{
							// The number of items added by the drop, capped by the actual item
							// count. For example, 10 items before, 13 expected and 13 present give
							// 3 items to select from indexToSelect. A result of 1 or less still
							// selects one item.
							int deltaCount = Math.Min(targetItemsControl.Items.Count, supposedItemsCountAfterDropOperation) - this.itemsCountBeforeDropOperation;
							deltaCount = deltaCount <= 1 ? 1 : deltaCount;
							for (int i = indexToSelect; i < indexToSelect + deltaCount; i++)
							{
								if (targetItemsControl.Items.Count <= i)
								{
									break;
								}
								currentSelectableItems.Add(targetItemsControl.Items[i]);
							}
						}
					}
				}
				else
				{
					// we have to deal with presenters 
					UIElement itemContainer = targetItemsControl.ItemContainerGenerator.ContainerFromIndex(indexToSelect) as UIElement;
					if (itemContainer != null)
					{
						KeyEventArgs spaceKeyArgs = new KeyEventArgs(Keyboard.PrimaryDevice, PresentationSource.FromVisual(itemContainer), 0, Key.Space);
						spaceKeyArgs.RoutedEvent = Keyboard.KeyDownEvent;
						itemContainer.RaiseEvent(spaceKeyArgs);
					}
				}
				// The markers reset after one pass, so later layout updates leave the selection
				// alone.
				indexToSelect = -1;
				this.itemsCountBeforeDropOperation = -1;
				this.supposedItemsCountAfterDropOperation = -1;
			}

			if (this.itemsToSelect != null)
			{
				// Adds the stored items to the source's selection.
				var _sourceSelections = sourceControl.GetValue(ListBox.SelectedItemsProperty) as IList;
				if (_sourceSelections != null)
				{
					foreach (var i in itemsToSelect)
					{
						_sourceSelections.Add(i);
					}
				}
				itemsToSelect = null;
			}
			
		}
		#endregion DropTarget Event Handler

		#region TopWindow Event Handler

		private void TopWindow_DragEnter(object sender, DragEventArgs e)
		{
			if (!IsChildOfDropTarget(e.OriginalSource))
			{
				e.Effects = DragDropEffects.None;
				ShowDraggedAdorner(e);
				e.Handled = true;
			}
		}

		private void TopWindow_DragOver(object sender, DragEventArgs e)
		{
			if (!IsChildOfDropTarget(e.OriginalSource))
			{
				e.Effects = DragDropEffects.None;
				ShowDraggedAdorner(e);
				e.Handled = true;
			}
		}

		private void TopWindow_DragLeave(object sender, DragEventArgs e)
		{
			if (!IsChildOfDropTarget(e.OriginalSource))
			{
				RemoveDraggedAdorner();
				e.Handled = true;
			}
		}
		#endregion TopWindow Event Handler

		private static bool IsChildOfDropTarget(object originalSource)
		{
			// Can also be some kind of drop target like an empty TextArea
			var templDependendObj = originalSource as DependencyObject;
			if (templDependendObj != null)
			{
				// Starts at the parent, so an originalSource that is itself a drop target counts
				// only through its ancestors.
				while ((templDependendObj = VisualTreeHelper.GetParent(templDependendObj)) != null)
				{
					TargetType dropTargetType = (TargetType)templDependendObj.GetValue(DragDropHelper.IsDropTargetProperty);
					if (dropTargetType != TargetType.None)
					{
						return true;
					}	
				}
			}

			return false;
		}

		private void ShowDraggedAdorner(DragEventArgs e)
		{
			// create the adonwer if necessary
			if (draggedAdorner == null)
			{
				// The source control is preferred; a drag from elsewhere falls back to the target
				// element. No preview is built without selected items and a DragDropTemplate.
				FrameworkElement itemsControl = sourceControl ?? targetElement; 

				if (itemsControl != null)
				{
					// Only on valid ADorner target
					AdornerLayer layer = AdornerLayer.GetAdornerLayer(itemsControl);
					// if there is data
					if (selectedSourceItems != null)
					{
						DataTemplate template = GetDragDropTemplate(itemsControl);
						if (template != null)
						{
							draggedAdorner = new DraggedAdorner(selectedSourceItems, template, itemsControl, layer);
						}
					}
				}				
			}

			// update position of shown adorner to mouse
			if (draggedAdorner != null)
			{
				Point currentPosition = e.GetPosition(draggedAdorner.AdornedElement);
				draggedAdorner.SetPosition(currentPosition.X, currentPosition.Y);
			}
		}

		private void RemoveDraggedAdorner()
		{
			if (draggedAdorner != null)
			{
				draggedAdorner.Detach();
				draggedAdorner = null;
			}
		}
		#endregion Add or Remove AdornerLayer
		#region HorizontalOffset Attached Dependency Property

		private static void OnHorizontalOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			IScrollInfo scrollInfo = d as IScrollInfo;
			if (scrollInfo != null)
			{
				scrollInfo.SetHorizontalOffset((double)e.NewValue);
				return;
			}
			System.Diagnostics.Trace.TraceWarning("Could not get IScrollInfo for Drag n Drop");
		}

		/// <summary>
		/// Gets the horizontal offset of the scrollviewer.
		/// </summary>
		/// <param name="obj"><see cref="DependencyObject"/> to set the horizontal offset for</param>
		/// <returns>Horizontal offset</returns>
		public static double GetHorizontalOffset(DependencyObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			return (double)obj.GetValue(HorizontalOffsetProperty);
		}

		/// <summary>
		/// Sets the horizontal offset of the scrollviewer.
		/// </summary>
		/// <param name="obj"><see cref="DependencyObject"/> to set the horizontal offset for</param>
		/// <param name="value">New <see cref="double"/> value for the horizontal offset</param>
		public static void SetHorizontalOffset(DependencyObject obj, double value)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			obj.SetValue(HorizontalOffsetProperty, value);
		}

		/// <summary>
		/// <see cref="DependencyProperty"/> to indicate the current horizontal offset.
		/// </summary>
		public static readonly DependencyProperty HorizontalOffsetProperty
					= DependencyProperty.RegisterAttached("HorizontalOffset",
					typeof(double),
					typeof(DragDropHelper),
					new PropertyMetadata(0.00, OnHorizontalOffsetChanged));

		#endregion

		#region VerticaloffsetProperty Attached Dependency Property

		private static void OnVerticalOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			IScrollInfo scrollInfo = d as IScrollInfo;
			if (scrollInfo != null)
			{
				scrollInfo.SetVerticalOffset((double)e.NewValue);
				return;
			}
			System.Diagnostics.Trace.TraceWarning("Could not get IScrollInfo for Drag n Drop");
		}


		/// <summary>
		/// Gets the vertical offset of the scrollviewer.
		/// </summary>
		/// <param name="obj"><see cref="DependencyObject"/> to set the vertical offset for</param>
		/// <returns>Vertical offset</returns>
		public static double GetVerticalOffset(DependencyObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			return (double)obj.GetValue(VerticalOffsetProperty);
		}

		/// <summary>
		/// Sets the vertical offset of the scrollviewer.
		/// </summary>
		/// <param name="obj"><see cref="DependencyObject"/> to set the vertical offset for</param>
		/// <param name="value">New <see cref="double"/> value for the vertical offset</param>
		public static void SetVerticalOffset(DependencyObject obj, double value)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			obj.SetValue(VerticalOffsetProperty, value);
		}

		/// <summary>
		/// <see cref="DependencyProperty"/> to indicate the current vertical offset.
		/// </summary>
		public static readonly DependencyProperty VerticalOffsetProperty
					= DependencyProperty.RegisterAttached("VerticalOffset",
					typeof(double),
					typeof(DragDropHelper),
					new PropertyMetadata(0.00, OnVerticalOffsetChanged));


		#endregion

		#region Scrolling support

		private void SetScrollVelocity(System.Windows.Vector velocity, System.Windows.DragEventArgs e)
		{
			if (!isScrollAnimationInitialized)
			{
				return;
			}

			// stop scrolling
			if (velocity.Length == 0)
			{
				FrameworkElement scrollerElem = scroller as FrameworkElement;
				if (scrollerElem != null)
				{
					scrollStoryboard.Pause(scrollerElem);
				}
				scrollVelocity = velocity;
				return;
			}

			// An unchanged velocity returns early so the running storyboard is not restarted on
			// every drag-over event.
			if (scrollVelocity.Equals(velocity))
			{
				return;
			}
			scrollVelocity = velocity;

			// find scroll container for container
			FrameworkElement container = null;
			container = DragDropUtilities.GetItemContainer(targetItemsControl, e.OriginalSource as DependencyObject);
			if (container == null)
			{
				// try neares item
				container = targetItemsControl.GetNearestContainer(e);
				if (container == null)
				{
					// no other container for group items
					container = (e.OriginalSource as DependencyObject).TryFindAncestor<GroupItem>(targetItemsControl, item => true);
				}
			}

			// The scroller is taken as the visual parent of the item container, that is, the items
			// panel. If that panel has no IScrollInfo, the search falls back to a virtualizing
			// ancestor.
			scroller = VisualTreeHelper.GetParent(container);
			IScrollInfo info = scroller as IScrollInfo;
			if (info == null)
			{
				// use scroller of a virtualizing ancestor
				var scrollablePanel = container.TryFindAncestor<FrameworkElement>(sourceControl, item => item as IVirtualizingScroll != null) as IVirtualizingScroll;
				if (scrollablePanel != null)
				{
					scroller = scrollablePanel.ScrollablePanel;
					info = scroller as IScrollInfo;
				}
				if (info == null)
				{
					System.Diagnostics.Trace.TraceInformation("No IScrollInfo Interface:" + scroller);
					return;
				}
			}

			// calculate duration
			double velocityRate;
			double currentOffset;
			double edgeOffset;

			// A velocity drives one axis only; X wins whenever it is non-zero, and Y is used only
			// when X is zero.
			if (scrollVelocity.X != 0)
			{
				velocityRate = scrollVelocity.X;
				currentOffset = info.HorizontalOffset;
				edgeOffset = (velocityRate > 0) ? info.ExtentWidth - info.ViewportWidth : 0;
			}
			else
			{
				velocityRate = scrollVelocity.Y;
				currentOffset = info.VerticalOffset;
				edgeOffset = (velocityRate > 0) ? info.ExtentHeight - info.ViewportHeight : 0;
			}

			// calculate durations
			double distance = edgeOffset - currentOffset;
			// Time to reach the edge at the given rate. For example, offset 100, edge 500 and rate
			// 200 give 400 / 200 = 2 seconds. A negative rate scrolls toward offset 0, so both
			// distance and rate are negative and the duration stays positive.
			double duration = distance / velocityRate;

			// set duration
			if (duration > TimeSpan.MaxValue.TotalSeconds)
			{
				duration = TimeSpan.MaxValue.TotalSeconds;
			}
			if (duration < 0)
			{
				duration = 0;
			}

			// set horizontal offset
			if (scrollVelocity.X != 0)
			{
				scrollHorizontalAnimation.Duration = new Duration(TimeSpan.FromSeconds(duration));
				scrollHorizontalAnimation.From = currentOffset;
				scrollHorizontalAnimation.To = edgeOffset;
			}
			else
			{
				// set vertical offset
				scrollVerticalAnimation.Duration = new Duration(TimeSpan.FromSeconds(duration));
				scrollVerticalAnimation.From = currentOffset;
				scrollVerticalAnimation.To = edgeOffset;
			}

			IScrollAnimation sa = scroller as IScrollAnimation;
			if (sa != null)
			{
				// The scroller's own scroll animation is switched off while the storyboard drives
				// the offset; StopScrollAnimation switches it back on.
				sa.IsScrollAnimationEnabled = false;
			}
			// SnapshotAndReplace begins from the current animated offset, so a change of speed
			// carries on from where scrolling is now. The last argument keeps the storyboard
			// controllable, which Pause and Stop require.
			scrollStoryboard.Begin(scroller as FrameworkElement, HandoffBehavior.SnapshotAndReplace, true);
		}

		/// <summary>
		/// Must run before SetScrollVelocity has any effect, because that method returns while the
		/// animation is not initialized. It is called once for each drag, and StopScrollAnimation
		/// undoes it.
		/// </summary>
		private void InitScrollAnimation()
		{
			isScrollAnimationInitialized = true; 

			scrollVerticalAnimation.AccelerationRatio = 0.0;
			scrollVerticalAnimation.DecelerationRatio = 0.0;
			scrollVerticalAnimation.Duration = Duration.Forever;
			scrollVerticalAnimation.FillBehavior = FillBehavior.HoldEnd;

			scrollHorizontalAnimation.AccelerationRatio = 0.0;
			scrollHorizontalAnimation.DecelerationRatio = 0.0;
			scrollHorizontalAnimation.Duration = Duration.Forever;
			scrollHorizontalAnimation.FillBehavior = FillBehavior.HoldEnd;

			// The animations target the attached offset properties; their change callbacks pass
			// each value on to IScrollInfo.
			Storyboard.SetTargetProperty(scrollHorizontalAnimation, new PropertyPath(HorizontalOffsetProperty));
			Storyboard.SetTargetProperty(scrollVerticalAnimation, new PropertyPath(VerticalOffsetProperty));

			scrollStoryboard.Children.Add(scrollHorizontalAnimation);
			scrollStoryboard.Children.Add(scrollVerticalAnimation);
		}

		private void StopScrollAnimation()
		{
			isScrollAnimationInitialized = false;
			scrollVelocity = new Vector();

			FrameworkElement scrollerElem = scroller as FrameworkElement; 
			if (scrollerElem != null)
			{
				// Writes the current offsets back into the attached properties before Stop, so
				// removing the animation does not snap the scroller back to its base value.
				SetHorizontalOffset(scroller, GetHorizontalOffset(scroller));
				SetVerticalOffset(scroller, GetVerticalOffset(scroller));
				scrollStoryboard.Stop(scrollerElem);
				IScrollAnimation sa = scroller as IScrollAnimation;
				if (sa != null)
				{
					sa.IsScrollAnimationEnabled = true;
				}
			}
			else
			{
				System.Diagnostics.Trace.TraceWarning("The scroller is gone before we have stopped the animation");
			}

			// The animations are detached from the storyboard here and added again by
			// InitScrollAnimation, so each drag starts with exactly two children.
			scrollStoryboard.Children.Remove(scrollHorizontalAnimation);
			scrollStoryboard.Children.Remove(scrollVerticalAnimation);
		}

		/// <summary>
		/// Fires 0.5 s after the last PreviewDragOver during a drag that did not start here;
		/// PreviewDragOver restarts the timer each time, so the scroll animation stops only once
		/// drag-over events cease arriving.
		/// </summary>
		private static void timer_Tick(object sender, EventArgs e)
		{
			stopAnimationTimer.Stop();
			if (instance.isScrollAnimationInitialized)
			{
				instance.StopScrollAnimation();
			}
		}
		#endregion Scrolling support
	}
}
