/*
 * Holds no data; a parameterless constructor is its only member.
 */
using System.Windows;

namespace
  Ellemex.Recode.Helper.DragDrop
{
  public class DragDropHandlerArgs
  {
    public DragDropHandlerArgs()
    {
    }
  }
}
