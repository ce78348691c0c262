/*
 * Turns a WPF element into a drop target for files: dragging files over it shows the copy effect,
 * and dropping passes the dropped paths to the supplied action. The handlers are attached in the
 * constructor and never detached here.
 */
using System;
using System.Windows;

namespace Ellemex.Recode.Helper
{
    public class FileDropManager
    {
        private FrameworkElement _dropTarget;
        private Action<string[]> _executeAction;

        public FileDropManager(FrameworkElement dropTarget, Action<string[]> executeAction)
        {
            _dropTarget = dropTarget;
            _executeAction = executeAction;

            _dropTarget.DragOver += this.DropTarget_DragOver;
            _dropTarget.Drop += this.DropTarget_Drop;
        }

        private void DropTarget_DragOver(object sender, DragEventArgs e)
        {
            e.Effects = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
            // Marking the event handled keeps other handlers on the route from replacing the
            // chosen effect.
            e.Handled = true;
        }

        private void DropTarget_Drop(object sender, DragEventArgs e)
        {
            string[] data = e.Data.GetData(DataFormats.FileDrop, true) as string[];

            // Non-file drops yield null and are left unhandled.
            if (data != null)
            {
                e.Effects = DragDropEffects.Copy;
                if (_executeAction != null)
                {
                    _executeAction(data);
                }
                e.Handled = true;
            }
        }

    }
}
