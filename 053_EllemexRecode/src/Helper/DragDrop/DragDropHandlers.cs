/*
 * Implements drag-and-drop reordering for a WPF ItemsControl, usable from XAML as a markup
 * extension that returns itself. Attach must run first, since it stores the control and hooks the
 * preview mouse and drag events. A left-button press records the item under the pointer, and
 * moving past the system drag distance calls DragDropBegin, starts a polling auto-scroll thread
 * and runs DoDragDrop. The default handler shows an insertion marker and an optional dragged image
 * and tracks a target container and insertion index across DragEnter and DragOver. On drop it
 * either moves the item within the IList ItemsSource or passes external data to a drop handler.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Windows.Media;
using System.Threading;
using System.Windows.Markup;
using System.Windows.Documents;
using System.Windows.Input;
using Ellemex.Recode.Utilities;
using DraggedAdorner = EvdaZa.DraggedAdorner;
using System.Collections;

namespace Ellemex.Recode.Helper.DragDrop
{
	public abstract class DragDropHandlerBase : MarkupExtension, IDragDropHandler
	{
		#region Fields

		/// <summary>
		/// Background thread that polls the cursor every 50 ms while a drag runs;
		/// _runAutoScrollThread is its stop flag.
		/// </summary>
		private Thread _autoScrollThread;
		private bool _runAutoScrollThread;
		#endregion

		#region Methods

		protected abstract void DragDropBegin(DragDropHandlerArgs args);
		protected abstract void DragDropEnd();

		#endregion

		#region Properties

		protected ItemsControl ItemsControl
		{
			get;
			private set;
		}

		protected Point StartPosition
		{
			get;
			private set;
		}

		protected object DraggedData
		{
			get;
			private set;
		}

		#endregion

		#region IDragDropHandler Members

		public virtual void Attach(ItemsControl control)
		{
			this.ItemsControl = control;

			// Bind to all relevant events.
			this.ItemsControl.PreviewDragEnter += this.OnPreviewDragEnter;
			this.ItemsControl.PreviewDragOver += this.OnPreviewDragOver;
			this.ItemsControl.PreviewDrop += this.OnPreviewDrop;
			this.ItemsControl.PreviewDragLeave += this.OnPreviewDragLeave;
			this.ItemsControl.GiveFeedback += this.OnGiveFeedback;
			this.ItemsControl.PreviewMouseLeftButtonDown += this.OnPreviewMouseLeftButtonDown;
			this.ItemsControl.PreviewMouseLeftButtonUp += this.OnPreviewMouseLeftButtonUp;
			this.ItemsControl.PreviewMouseMove += this.OnPreviewMouseMove;
		}

		public virtual void Detach()
		{
			// Unbind from all relevant events.
			this.ItemsControl.PreviewDragEnter -= this.OnPreviewDragEnter;
			this.ItemsControl.PreviewDragOver -= this.OnPreviewDragOver;
			this.ItemsControl.PreviewDrop -= this.OnPreviewDrop;
			this.ItemsControl.PreviewDragLeave -= this.OnPreviewDragLeave; this.ItemsControl.GiveFeedback -= this.OnGiveFeedback;
			this.ItemsControl.PreviewMouseLeftButtonDown -= this.OnPreviewMouseLeftButtonDown;
			this.ItemsControl.PreviewMouseLeftButtonUp -= this.OnPreviewMouseLeftButtonUp;
			this.ItemsControl.PreviewMouseMove -= this.OnPreviewMouseMove;
		}

		#endregion

		#region UI interaction

		/// <summary>
		/// The base handlers mark every drag event handled and refuse drops; the default handler
		/// overrides them to accept data.
		/// </summary>
		protected virtual void OnPreviewDragEnter(object sender, DragEventArgs e)
		{
			e.Effects = DragDropEffects.None;
			e.Handled = true;
		}

		protected virtual void OnPreviewDragLeave(object sender, DragEventArgs e)
		{
			e.Handled = true;
		}

		protected virtual void OnGiveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			e.UseDefaultCursors = true;
			e.Handled = true;
		}

		protected virtual void OnPreviewDragOver(object sender, DragEventArgs e)
		{
			e.Handled = true;
		}

		protected virtual void OnPreviewDrop(object sender, DragEventArgs e)
		{
			e.Handled = true;
		}

		protected virtual void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			this.DraggedData = null;
		}

		/// <summary>
		/// With one item or none there is nothing to reorder, so no drag is armed. Presses on a
		/// focusable element between the clicked visual and its item container are also ignored, so
		/// that element keeps the mouse.
		/// </summary>
		protected virtual void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (this.ItemsControl.Items.Count > 1)
			{
				Visual visual = e.OriginalSource as Visual;
				FrameworkElement container = this.ItemsControl.ContainerFromElement(visual) as FrameworkElement;
				if (container != null && !this.IsParentFocusable(container, visual))
				{
					this.DraggedData = this.ItemsControl.ItemContainerGenerator.ItemFromContainer(container);
					this.StartPosition = e.GetPosition(sender as IInputElement);
				}
			}
		}

		/// <summary>
		/// Set while one mouse-move call is running and cleared when it returns, including after
		/// the drag loop finishes.
		/// </summary>
		bool alreadyInHere=false;
		protected virtual void OnPreviewMouseMove(object sender, MouseEventArgs e)
		{
			if (alreadyInHere) //re-entrance guard
				return;
			alreadyInHere = true;
			if (this.DraggedData != null && e.LeftButton == MouseButtonState.Pressed) //check will be false if Enter and exit object and no longer been pressed
			{
				Point position = e.GetPosition(sender as IInputElement);
				if (this.IsGreaterThanMinimumDragDistance(position, this.StartPosition))
				{
					DragDropHandlerArgs args = new DragDropHandlerArgs();
					this.DragDropBegin(args);

					this.EnableAutoScrolling();
					// DoDragDrop returns only when the drag ends, so auto-scrolling is stopped and
					// DraggedData is cleared afterwards.
					System.Windows.DragDrop.DoDragDrop(sender as DependencyObject, this.DraggedData, DragDropEffects.Move);

					this.DisableAutoScrolling();
					this.DraggedData = null;
				}
			}
			alreadyInHere = false;
		}

		#endregion

		#region Helper


		/// <summary>
		/// Climbs from the clicked visual up to, but not including, the container and returns true
		/// at the first focusable input element. Reaching the container or the top of the tree
		/// gives false.
		/// </summary>
		protected bool IsParentFocusable(FrameworkElement container, Visual visual)
		{
			while (visual != null && visual != container)
			{
				if ((visual is IInputElement) && (visual as IInputElement).Focusable)
				{
					return true;
				}

				visual = VisualTreeHelper.GetParent(visual) as Visual;
			}

			return false;
		}

		/// <summary>
		/// True when either axis alone exceeds its system threshold.
		/// </summary>
		protected bool IsGreaterThanMinimumDragDistance(Point startPoint, Point endPoint)
		{
			return (Math.Abs(endPoint.X - startPoint.X) > SystemParameters.MinimumHorizontalDragDistance) ||
					(Math.Abs(endPoint.Y - startPoint.Y) > SystemParameters.MinimumVerticalDragDistance);
		}
		
		/// <summary>
		/// Depth-first search that returns the first descendant of type T in child order, or null
		/// when none exists.
		/// </summary>
		protected T FindChild<T>(Visual visual) where T : Visual
		{
			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(visual); ++i)
			{
				Visual visualChild = VisualTreeHelper.GetChild(visual, i) as Visual;
				if ((visualChild as T) == null)
				{
					visualChild = this.FindChild<T>(visualChild);
				}

				if (visualChild is T)
				{
					return visualChild as T;
				}
			}

			return null;
		}

		protected void DoAutoScroll(Point position)
		{
			// Prefers the scroll viewer registered for the control, otherwise the first one inside
			// it; without either, nothing scrolls.
			ScrollViewer scroller = DragDropHelper.GetTargetScrollViewer(ItemsControl) ?? this.FindChild<ScrollViewer>(ItemsControl);
			if (scroller == null)
				return;

			if (scroller.IsAncestorOf(ItemsControl))
			{
				// In case the container using in the ScrollViewer has been scrolled, the reference to cursor position 
				// need to be relatively changed. Otherwise, the condition will always be met, and causing infinity scrolling. 
				position.Y -= scroller.VerticalOffset;
			}
						
			double temp = 1;
			double maxSpeed = 50;
			double thresholdPercent = 0.2; // the threshold applies to both up and down direction.
			double scrollVelocity = 0;

			// The top and bottom 20 percent of the viewer are scroll bands, with speed growing
			// toward the edge up to 50 per tick. Example: a height of 400 gives bands up to 80 and
			// from 320. At Y 40 the speed is (80-40)/80*50 = 25 upward, and at Y 360 it is 25
			// downward. A cursor outside the viewer gives more than 50.
			if (position.Y <= scroller.ActualHeight * thresholdPercent)
			{
				scrollVelocity = ((scroller.ActualHeight * thresholdPercent - position.Y) / (scroller.ActualHeight * thresholdPercent)) * (maxSpeed - temp + temp);
				scrollVelocity *= (-1);
			}
			else if (position.Y >= scroller.ActualHeight * (1.0 - thresholdPercent)) // only if exit from the bottom
			{
				scrollVelocity = ((position.Y - scroller.ActualHeight * (1.0 - thresholdPercent)) / (scroller.ActualHeight - scroller.ActualHeight * (1.0 - thresholdPercent))) * (maxSpeed - temp + temp);
			}

            // Repeated every 50 ms by the polling thread, so the list keeps moving while the
            // cursor rests in a band.
            scroller.ScrollToVerticalOffset(scroller.VerticalOffset+scrollVelocity); 

		}

        /// <summary>
        /// The thread exits at its next flag check; dropping the reference lets a later
        /// EnableAutoScrolling start a new thread.
        /// </summary>
        protected void DisableAutoScrolling()
        {
            _runAutoScrollThread = false;
            _autoScrollThread = null;
        }

        protected void EnableAutoScrolling()
        {
			// Repeated calls from DragOver do nothing while a thread exists.
			if (_autoScrollThread == null)
			{
				_runAutoScrollThread = true;
				this._autoScrollThread = new Thread(() =>
				{
					// Each pass waits on Dispatcher.Invoke until the UI thread has converted the
					// screen cursor to control coordinates and scrolled.
					while (_runAutoScrollThread)
					{
						// Execute the DoAutoScroll() method.
						this.ItemsControl.Dispatcher.Invoke(
							new Action(() => DoAutoScroll(this.ItemsControl.PointFromScreen(NativeMethods.GetCursorPos()))));

						Thread.Sleep(50);
					}
				});
				_autoScrollThread.Start();
			}
        }
		
		#endregion

		#region MarkupExtension

		/// <summary>
		/// Returning the instance lets a markup-extension use in XAML produce the handler object
		/// itself.
		/// </summary>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return this;
		}

		#endregion

	}

    public class DragDropHandlerDefault : DragDropHandlerBase
	{
		private InsertionAdorner _insertionAdorner;

		private DraggedAdorner _draggedAdorner;
		private UIElement _draggedAdornerAdornedElement;

		private FrameworkElement _targetItemContainer;

		private DataTemplate _dragDataTemplate;
		private IItemsControlDropHandler _dropHandler;

		/// <summary>
		/// -1 means no drop position is known; DragOver sets it, and DragLeave and DragDropEnd
		/// reset it.
		/// </summary>
		private int _insertionIndex = -1;

		public DragDropHandlerDefault() 
		{
		}

		public DragDropHandlerDefault(DataTemplate dataTemplate)
		{
			this._dragDataTemplate = dataTemplate;
		}

		public DragDropHandlerDefault(DataTemplate dataTemplate, IItemsControlDropHandler dropHandler)
		{
			this._dragDataTemplate = dataTemplate;
			this._dropHandler = dropHandler;
		}

		/// <summary>
		/// The dragged image is attached to a scroll viewer if one is found, otherwise to the
		/// ItemsControl. It is skipped when that element has no adorner layer.
		/// </summary>
		private void CreateDraggedAdorner(object data, DataTemplate dataTemplate)
		{
			if (dataTemplate != null)
			{
                this._draggedAdornerAdornedElement = 
                    DragDropHelper.GetTargetScrollViewer(this.ItemsControl) ?? this.FindChild<ScrollViewer>(this.ItemsControl) ?? (UIElement)this.ItemsControl;
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(_draggedAdornerAdornedElement as Visual);
				if (layer != null)
					this._draggedAdorner = new DraggedAdorner(data, dataTemplate, _draggedAdornerAdornedElement as UIElement, layer);
			}		
		}

		protected override void DragDropBegin(DragDropHandlerArgs args)
		{
			if (this._dragDataTemplate != null)
			{
				this.CreateDraggedAdorner(this.DraggedData, this._dragDataTemplate);
			}

			DragDropHelper.FireBeginDragDropEvent(this.ItemsControl);
		}

		/// <summary>
		/// Removes both adorners, raises the end event and resets the target, so the next drag
		/// starts with no insertion position.
		/// </summary>
		protected override void DragDropEnd()
		{
			if (_insertionAdorner != null)
			{
				_insertionAdorner.Detach();
				_insertionAdorner = null;
			}

			if (this._draggedAdorner != null)
			{
				this._draggedAdorner.Detach();
				this._draggedAdorner = null;
			}

			DragDropHelper.FireEndDragDropEvent(this.ItemsControl);

            _insertionIndex = -1;
            _targetItemContainer = null;
		}

		protected override void OnPreviewDrop(object sender, DragEventArgs e)
		{
			// An internal drag with a known position reorders the list. Otherwise external data
			// goes to the drop handler if it accepts it, or else the drop is refused.
			if (this.DraggedData != null && this._insertionIndex != -1)
			{
				IList data = this.ItemsControl.ItemsSource as IList;
				if (data != null)
				{
					int oldIndex = data.IndexOf(this.DraggedData);
					// Removing the item first shifts later positions down by one. Example: in
					// A,B,C, dragging A (index 0) below B gives index 2, reduced to 1; removing A
					// leaves B,C, and inserting at 1 gives B,A,C.
					if (oldIndex < _insertionIndex)
					{
						_insertionIndex--;
					}

					if (oldIndex != _insertionIndex)
					{
						data.Remove(this.DraggedData);
						data.Insert(_insertionIndex, this.DraggedData);
					}
				}
			}
			else if (this._dropHandler != null && this._dropHandler.OnQueryDragDropEffects(e.Data) != DragDropEffects.None)
			{
				this._dropHandler.OnDrop(e.Data, this._insertionIndex);
			}
			else
			{
				e.Effects = DragDropEffects.None;
			}

			this.DisableAutoScrolling();
			this.DragDropEnd();
			e.Handled = true;
		}

		protected override void OnPreviewDragEnter(object sender, DragEventArgs e)
		{
			if (this.DraggedData != null || (this._dropHandler != null && this._dropHandler.OnQueryDragDropEffects(e.Data) != DragDropEffects.None))
			{
				if (this._draggedAdorner == null && this._dropHandler != null && this._dropHandler.DataTemplate != null)
				{
					// For outside data, a dragged image is built only from a file-drop list, using
					// the drop handler's template.
					string[] fileNames = e.Data.GetData(DataFormats.FileDrop, true) as string[];
					if (fileNames != null)
					{
						this.CreateDraggedAdorner(fileNames, this._dropHandler.DataTemplate);
					}
				}

				FrameworkElement container = this.ItemsControl.ContainerFromElement(e.OriginalSource as DependencyObject) as FrameworkElement;
				// Off any item container, the last item's container is used so the marker appears
				// at the list end; an empty control uses itself.
				if (container == null)
				{
					if (this.ItemsControl.HasItems)
                    {
                        IList items = this.ItemsControl.ItemsSource as IList;
                        if (items != null)
                        {
                            container = this.ItemsControl.ItemContainerGenerator.ContainerFromIndex(items.Count - 1) as FrameworkElement;
                        }
					}
					else
						container = this.ItemsControl;
				}

				if (container != null && container != _targetItemContainer)
				{
					// The control itself always counts as first half; for an item, the upper half
					// of its height places the marker before it.
					bool isInFirstHalf = container == this.ItemsControl
										 || e.GetPosition(container).Y < container.ActualHeight / 2;
									 
					_targetItemContainer = container;
					AdornerLayer layer = AdornerLayer.GetAdornerLayer(_targetItemContainer);
					if (layer != null)
						_insertionAdorner = InsertionAdorner.Create(true, isInFirstHalf, _targetItemContainer, layer);
				}
			}
			else
			{
				e.Effects = DragDropEffects.None;
			}

			e.Handled = true;
		}

		protected override void OnPreviewDragLeave(object sender, DragEventArgs e)
		{
			if (_insertionAdorner != null)
			{
				_insertionAdorner.Detach();
				_insertionAdorner = null;
			}

			// The drag is treated as over only when the left button is released or the right
			// button is pressed. While the left button is held, the dragged image and scrolling
			// stay for a following DragEnter.
			if (!e.KeyStates.HasFlag(DragDropKeyStates.LeftMouseButton) || e.KeyStates.HasFlag(DragDropKeyStates.RightMouseButton))
			{
				if (this._draggedAdorner != null)
				{
					this._draggedAdorner.Detach();
					this._draggedAdorner = null;
				}

				this.DisableAutoScrolling();
			}

            //Clears for re-entrance into this item
            _targetItemContainer = null;
            _insertionIndex = -1;
			e.Handled = true;
		}

		protected override void OnPreviewDragOver(object sender, DragEventArgs e)
		{
			if (this.DraggedData != null || (this._dropHandler != null && this._dropHandler.OnQueryDragDropEffects(e.Data) != DragDropEffects.None))
			{
				// Nothing is updated until DragEnter has chosen a target container and created its
				// marker.
				if (_targetItemContainer != null && _insertionAdorner != null)
				{
					this.EnableAutoScrolling();

					bool isInFirstHalf = _targetItemContainer == this.ItemsControl
										 || e.GetPosition(_targetItemContainer).Y < _targetItemContainer.ActualHeight / 2;

					// For the control itself, IndexFromContainer gives -1, so the internal reorder
					// is skipped and -1 is what OnDrop receives. Example: an item at index 3 with
					// the pointer in its lower half gives insertion index 4.
					_insertionIndex = ItemsControl.ItemContainerGenerator.IndexFromContainer(_targetItemContainer);
					if (!isInFirstHalf)
					{
						_insertionIndex++;
					}

					_insertionAdorner.IsInFirstHalf = isInFirstHalf;
					_insertionAdorner.InvalidateVisual();

					if (this._draggedAdorner != null)
					{ 
						// The position is taken relative to the element the dragged image is
						// attached to, so the image follows the pointer.
						Point position = e.GetPosition(this._draggedAdornerAdornedElement);
						this._draggedAdorner.SetPosition(position.X, position.Y);
					}
				}
			}
			else
			{
				e.Effects = DragDropEffects.None;
			}

			e.Handled = true;
		}

	}
}
