/*
 * Attached properties that let a ListBox open its context menu at a different spot depending on
 * whether the mouse or the keyboard opened it. Setting UseExplorerLikePlacement to true hooks the
 * list's PreviewMouseDown and PreviewKeyDown, and setting it false unhooks them. A mouse press
 * sets MousePoint placement with zero offsets, while Shift+F10 or the Apps key sets Relative
 * placement with offsets pointing into the focused selected item. Each handler overwrites what the
 * other wrote, so the last kind of input decides the next placement.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace EvdaZa.Helper
{
   /// <summary>
   /// Decorate your Context Menu with Explorer-like placement, i.e., the ContextMenu
   /// is placed in at Shell's cursors position after mouse clicks, and at the centre of a ListBoxItem
   /// after keyboard clicks.
   /// </summary>
   public static class ContextMenuPlacementHelper
   {
      #region Explorer-Like Placement of ContextMenu

      #region IsHorizontallyCenteredOnItemForKeyboard

      public static readonly DependencyProperty IsHorizontallyCenteredOnItemForKeyboardProperty =
          DependencyProperty.RegisterAttached("IsHorizontallyCenteredOnItemForKeyboard",
                                              typeof(Boolean),
                                              typeof(ContextMenuPlacementHelper),
                                              new UIPropertyMetadata(false));

      /// <summary>
      /// Horizontal position is set at the center of the item (true), or 8 pixels from the left edge of target (false)?
      /// </summary>
      [System.Windows.AttachedPropertyBrowsableForType(typeof(ListBox))]
      public static bool GetIsHorizontallyCenteredOnItemForKeyboard(ListBox element)
      {
         if (element == null)
            throw new ArgumentNullException("element");
         return (bool)element.GetValue(IsHorizontallyCenteredOnItemForKeyboardProperty);
      }

      public static void SetIsHorizontallyCenteredOnItemForKeyboard(ListBox element, bool value)
      {
         if (element == null)
            throw new ArgumentNullException("element");
         element.SetValue(IsHorizontallyCenteredOnItemForKeyboardProperty, value);
      }

      #endregion // IsHorizontallyCenteredOnItemForKeyboard

      #region UseExplorerLikePlacement

      public static readonly DependencyProperty UseExplorerLikePlacementProperty =
          DependencyProperty.RegisterAttached("UseExplorerLikePlacement",
                                              typeof(Boolean),
                                              typeof(ContextMenuPlacementHelper),
                                              new UIPropertyMetadata(false, UseExplorerLikePlacement_Changed));

      /// <summary>
      /// Should we use this Explorer-Like behaior?
      /// </summary>
      [System.Windows.AttachedPropertyBrowsableForType(typeof(ListBox))]
      public static bool GetUseExplorerLikePlacement(ListBox element)
      {
         if (element == null)
            throw new ArgumentNullException("element");
         return (bool)element.GetValue(UseExplorerLikePlacementProperty);
      }

      public static void SetUseExplorerLikePlacement(ListBox element, bool value)
      {
         if (element == null)
            throw new ArgumentNullException("element");
         element.SetValue(UseExplorerLikePlacementProperty, value);
      }

      private static void UseExplorerLikePlacement_Changed(DependencyObject element, DependencyPropertyChangedEventArgs e)
      {
         ListBox target = element as ListBox;
         // Only ListBox targets are hooked; on any other element the value is stored but has no
         // effect.
         if (target == null)
            return;
         bool newValue = (bool)e.NewValue;
         // The callback runs only when the value actually changes, so setting true twice does not
         // add the handlers twice.
         if (newValue)
         {
            target.PreviewMouseDown += target_PreviewMouseDown;
            target.PreviewKeyDown += target_PreviewKeyDown;
         }
         else
         {
            target.PreviewMouseDown -= target_PreviewMouseDown;
            target.PreviewKeyDown -= target_PreviewKeyDown;
         }
      }

      private static void target_PreviewKeyDown(object sender, KeyEventArgs e)
      {
         bool openContextMenuHasPressed = false;
         // Shift+F10 arrives as Key.System with the real key in SystemKey, so both are checked;
         // either Shift key counts.
         if (e.Key == Key.System && e.SystemKey == Key.F10 && ((Keyboard.GetKeyStates(Key.LeftShift) & KeyStates.Down) == KeyStates.Down || (Keyboard.GetKeyStates(Key.RightShift) & KeyStates.Down) == KeyStates.Down))
            openContextMenuHasPressed = true;
         if (e.Key == Key.Apps)
            openContextMenuHasPressed = true;
         if (openContextMenuHasPressed)
         {
            ListBox target = sender as ListBox;
            ListBoxItem focusedItem = null;
            // The container of SelectedItem is the fallback; a selected item whose container has
            // keyboard focus replaces it, so with several selections the focused one wins.
            object selected = target.SelectedItem;
            if (selected != null)
            {
               // ContainerFromItem gives null for an item whose container has not been generated,
               // such as a virtualized one scrolled out of view.
               focusedItem = target.ItemContainerGenerator.ContainerFromItem(selected) as ListBoxItem;
            }
            foreach (object item in target.SelectedItems)
            {
               ListBoxItem focused = target.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
               if (focused == null)
                  continue;
               if (focused.IsFocused)
               {
                  focusedItem = focused;
               }
            }
            bool isPositionAdjusted = false;
            if (focusedItem != null)
            {
               // The item's top-left corner in the list's coordinates, the same space that
               // Relative placement offsets are measured in.
               Point relativePoint = focusedItem.TranslatePoint(new Point(0, 0), target);
               Rect itemRect = new Rect(relativePoint, new Vector(focusedItem.ActualWidth, focusedItem.ActualHeight));
               Rect targetRect = new Rect(0, 0, target.ActualWidth, target.ActualHeight);
               // Only an item lying fully inside the list is used; a partly scrolled-out item
               // falls back to zero offsets, the list's top-left corner.
               if (targetRect.Contains(itemRect))
               {
                  // For an item at (0, 40) that is 200 wide and 20 high, this gives a horizontal
                  // offset of 100, or 8 when not centred, and a vertical offset of 50, the item's
                  // middle height.
                  if (GetIsHorizontallyCenteredOnItemForKeyboard(target))
                  {
                     ContextMenuService.SetHorizontalOffset(target, relativePoint.X + focusedItem.ActualWidth / 2);
                  }
                  else
                  {
                     ContextMenuService.SetHorizontalOffset(target, relativePoint.X + 8);
                  }

                  ContextMenuService.SetVerticalOffset(target, relativePoint.Y + focusedItem.ActualHeight / 2);
                  isPositionAdjusted = true;
               }
            }
            if (!isPositionAdjusted)
            {
               ContextMenuService.SetHorizontalOffset(target, 0);
               ContextMenuService.SetVerticalOffset(target, 0);
            }
            ContextMenuService.SetPlacement(target, PlacementMode.Relative);
         }
      }

      private static void target_PreviewMouseDown(object sender, MouseButtonEventArgs e)
      {
         ListBox target = sender as ListBox;
         if (target != null)
         {
            // The keyboard offsets are cleared because ContextMenuService offsets also apply in
            // MousePoint placement and would shift the menu away from the cursor.
            ContextMenuService.SetHorizontalOffset(target, 0);
            ContextMenuService.SetVerticalOffset(target, 0);
            ContextMenuService.SetPlacement(target, PlacementMode.MousePoint);
         }
      }

      #endregion // UseExplorerLikePlacement
      #endregion // Explorer-Like Placement of ContextMenu
   }
}
