/*
 * Video editing options holding only the crop selection colour field.
 */
using System.Windows;
using System.Xml.Serialization;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Helper.SubOptions
{
   public class VideoEditingOptions
   {
      public CropSelectionColor CropSelectionColor;
   }
}
