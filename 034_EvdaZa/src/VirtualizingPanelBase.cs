/*
 * Provides shared container bookkeeping for virtualizing panels: derived panels call
 * InsertNewContainer to add a realized container and CleanUpItems to drop children outside a
 * visible item range. Data contexts implementing IVirtualizingAware are told when rendering of
 * their container starts and stops, and a DataContextChanged subscription keeps those calls paired
 * when a container's context is swapped. OnItemsChanged discards visuals that the generator
 * reports as removed, replaced or moved.
 */
#region Using


using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;


#endregion

namespace EvdaZa
{
    public abstract class VirtualizingPanelBase : VirtualizingPanel
    {
        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            if (args == null) throw new ArgumentNullException("args");
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                    // Only existing visuals are discarded here; Add and Reset need no action
                    // because measuring regenerates containers for items that become visible.
                    // A moved item's container sits at its old position; an item before the
                    // first realized container has index -1 and no visual.
                    GeneratorPosition position = args.Action == NotifyCollectionChangedAction.Move ? args.OldPosition : args.Position;
                    if (position.Index >= 0)
                        RemoveInternalChildRange(position.Index, args.ItemUICount);
                    break;
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Reset:
                    break;
                default:
                    break;
            }
        }

        protected void CleanUpItems(int firstVisibleItemIndex, int lastVisibleItemIndex)
        {
            var children = InternalChildren;
            var generator = ItemContainerGenerator;

            // Walks backwards so removing child i never shifts the indices of children still to be
            // visited.
            for (var i = children.Count - 1; i >= 0; i--)
            {
                var childGeneratorPos = new GeneratorPosition(i, 0);
                var itemIndex = generator.IndexFromGeneratorPosition(childGeneratorPos);
                if (itemIndex < firstVisibleItemIndex || itemIndex > lastVisibleItemIndex)
                {
                    // A focused container is kept even outside the range so focus is not lost; it
                    // stays subscribed and its context gets no stop call.
                    if (children[i].IsFocused)
                        continue;

                    if (itemIndex >= 0)
                    {
                        var element = children[i] as FrameworkElement;
                        if (element != null)
                        {
                            var ctrl = element.DataContext as IVirtualizingAware;
                            if (ctrl != null)
                            {
                                // Unsubscribing before RenderingStopped means no later context
                                // change on this released container reaches any context.
                                element.DataContextChanged -= child_DataContextChanged;
                                ctrl.RenderingStopped(element);
                            }
                        }
                        // The generator entry and the visual are both removed at index i, keeping
                        // the generator's realized positions aligned with InternalChildren.
                        generator.Remove(childGeneratorPos, 1);
                    }
                    RemoveInternalChildRange(i, 1);
                }
            }
        }

        /// <summary>
        /// Starts rendering notifications for an IVirtualizingAware context before the child joins
        /// the panel, then inserts it and lets the generator prepare it.
        /// </summary>
        protected void InsertNewContainer(int childIndex, FrameworkElement child)
        {
            if (child == null)
                throw new ArgumentNullException("child");

            var ctrl = child.DataContext as IVirtualizingAware;
            if (ctrl != null)
            {
                child.DataContextChanged += new DependencyPropertyChangedEventHandler(child_DataContextChanged);
                ctrl.RenderingStarted(child);
            }

            // An index at or past the end appends, e.g. childIndex 5 with 5 children calls
            // AddInternalChild.
            if (childIndex >= InternalChildren.Count)
            {
                AddInternalChild(child);
            }
            else
            {
                InsertInternalChild(childIndex, child);
            }
            ItemContainerGenerator.PrepareItemContainer(child);
        }

        /// <summary>
        /// Hands the container from its old context to its new one: the old gets RenderingStopped,
        /// the new RenderingStarted, each only if it implements IVirtualizingAware.
        /// </summary>
        private void child_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != null)
            {
                var ctrl = e.OldValue as IVirtualizingAware;
                if (ctrl != null)
                    ctrl.RenderingStopped((FrameworkElement)sender);
            }

            if (e.NewValue != null)
            {
                var ctrl = e.NewValue as IVirtualizingAware;
                if (ctrl != null)
                    ctrl.RenderingStarted((FrameworkElement)sender);
            }
        }
    }
}
