using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Ellemex.Recode.Helper.DragDrop
{
	/// <summary>
    /// This class checks and provides the Drag-Drop functionality.
    /// The <seealso cref="DragDropHelper.HandlerProperty"/> and
    /// <seealso cref="DragDropHelper.TargetScrollViewerProperty"/> must be set
    /// from an <seealso cref="ItemsControl"/> to provide item dragging.
    /// When the handler is set, it is attached to the <seealso cref="ItemsControl"/>
    /// through the <seealso cref="IDragDropHandler"/> interface.
    /// </summary>
	public sealed class DragDropHelper
	{
		// Map holding all DragDropHandler for ItemsControls with Attached Property HandlerProperty set.
        static ConditionalWeakTable<ItemsControl, IDragDropHandler> _handlers = 
            new ConditionalWeakTable<ItemsControl, IDragDropHandler>();

        #region Attached Property TargetScrollViewer ##########################
		/// <summary>
		/// Defines the property to be used for TargetScrollViewer.
		/// </summary>
        public static readonly DependencyProperty TargetScrollViewerProperty =
            DependencyProperty.RegisterAttached("TargetScrollViewer", typeof(ScrollViewer),
            typeof(DragDropHelper), new UIPropertyMetadata(null));

        /// <summary>
		/// Gets the ScrollViewer associated with the given dependency property.
		/// </summary>
		/// <param name="obj">The dependency object from which to get the ScrollViewer.</param>
		/// <returns>The defined ScrollViewer.</returns>
        public static ScrollViewer GetTargetScrollViewer(DependencyObject obj)
        {
            // The cast accepts null, which is the default when the property was never set.
            return (ScrollViewer)obj.GetValue(TargetScrollViewerProperty);
        }
        
        /// <summary>
		/// Sets the ScrollViewer associated with the given dependency property.
		/// </summary>
		/// <param name="obj">The dependency object on which to set the ScrollViewer.</param>
		/// <param name="value">The property value to set.</param>
        public static void SetTargetScrollViewer(DependencyObject obj, ScrollViewer value)
        {
            obj.SetValue(TargetScrollViewerProperty, value);
        }
        #endregion

        #region Attached Property Handler ####################################
		///<summary>
		///Defines the property to be used for Handler.
		///</summary>
        public static readonly DependencyProperty HandlerProperty =
	        DependencyProperty.RegisterAttached(
	            "Handler",
	            typeof(IDragDropHandler),
	            typeof(DragDropHelper),
	            new UIPropertyMetadata(null, VisualizerChanged)
	        );

		///<summary>
		///Gets the IDragDropHandler associated with the given dependency property.
		///</summary>
		///<param name="obj">The dependency object from which to get the IDragDropHandler.</param>
		///<returns>The defined handler.</returns>
        public static IDragDropHandler GetHandler(DependencyObject obj)
        {
            return (IDragDropHandler)obj.GetValue(HandlerProperty);
        }

		///<summary>
		/// Sets the IDragDropHandler associated with the given dependency property.
		///</summary>
		///<param name="obj">The dependency object on which to set the IDragDropHandler.</param>
		///<param name="value">The property value to set.</param>
        public static void SetHandler(DependencyObject obj, IDragDropHandler value)
        {
            obj.SetValue(HandlerProperty, value);
        }

		// Hooking up the items control to the attached handler, or detaching the previous one.
        private static void VisualizerChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Handlers set on anything other than an ItemsControl are stored as property values
            // but never attached.
            ItemsControl itemsControl = obj as ItemsControl;
            if (null != itemsControl)
            {
                // NewValue is tested instead of this cast, so a non-null value that is not an
                // IDragDropHandler would fail at Attach.
                IDragDropHandler handler = e.NewValue as IDragDropHandler;

                // A new handler is attached after detaching the previous one, if any.
                if (null != e.NewValue)
                {
                    IDragDropHandler oldHandler = e.OldValue as IDragDropHandler;
                    if (null != oldHandler)
                        oldHandler.Detach();
                    handler.Attach(itemsControl);
                    // The map holds the control weakly, so a control left set is still collected.
                    _handlers.Remove(itemsControl);
                    _handlers.Add(itemsControl, handler);
                }
                else
                {
                    // Clearing the property to null detaches the old handler and drops the
                    // control from the map.
                    handler = e.OldValue as IDragDropHandler;
                    if (null != handler)
                        handler.Detach();
                    _handlers.Remove(itemsControl);
                }
            }
        }
        #endregion
		
        #region Events ########################################################
		/// <summary>
		/// Occurs when drag-drop begins.
		/// </summary>
        public static event System.EventHandler BeginDragDrop = delegate { };
		
		/// <summary>
		/// Occurs when drag-drop ends.
		/// </summary>
        public static event System.EventHandler EndDragDrop = delegate { };
		
        // Forwarding the event to the helper.

		/// <summary>
        /// Fires the BeginDragDrop event.
		/// </summary>
		/// <param name="control">THe ItemsControl that must be one of the dragged items.</param>
        public static void FireBeginDragDropEvent(ItemsControl control)
        {
            // The control is passed as sender; subscribers are static, so they stay referenced
            // until they unsubscribe.
            BeginDragDrop(control, System.EventArgs.Empty);
        }
		
		/// <summary>
		/// Fires the EndDragDrop event.
		/// </summary>
        /// <param name="control">THe ItemsControl that must be one of the dragged items.</param>		
        public static void FireEndDragDropEvent(ItemsControl control)
        {
            EndDragDrop(control, System.EventArgs.Empty);
        }
        #endregion

    }
}
