/*
 * Keeps attached flags on WPF TextBlocks up to date from their measured text. A static constructor
 * hooks the SizeChanged and binding TargetUpdated events of every TextBlock. Each event first lets
 * EvaluateWordWrapPossible switch wrapping for opted-in blocks, then recomputes IsTextTrimmed by
 * laying out the text with FormattedText and comparing it with the block's actual size.
 * IsTextTrimmed is an output for bindings or triggers to read, WholeWordWrap is the opt-in input,
 * and AutomaticToolTipEnabled is an inherited flag that defaults to true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Data;
using System.Globalization;

namespace Ellemex.Recode.Helper
{
   public static class TextBlockHelper
   {
      #region IsTextTrimmed property

      public static readonly DependencyProperty IsTextTrimmedProperty =
         DependencyProperty.RegisterAttached("IsTextTrimmed", typeof(bool), typeof(TextBlockHelper));

      public static bool GetIsTextTrimmed(DependencyObject obj)
      {
         if (obj == null) throw new ArgumentNullException("obj");

         return (bool)obj.GetValue(IsTextTrimmedProperty);
      }

      public static void SetIsTextTrimmed(DependencyObject obj, bool value)
      {
         if (obj == null) throw new ArgumentNullException("obj");

         obj.SetValue(IsTextTrimmedProperty, value);
      }
      #endregion

      #region AutomaticToolTipEnabled property

      /// <summary>
      /// Inherits is set, so assigning it on a container applies to every descendant that has not
      /// set its own value.
      /// </summary>
      public static readonly DependencyProperty AutomaticToolTipEnabledProperty =
         DependencyProperty.RegisterAttached("AutomaticToolTipEnabled", typeof(bool), typeof(TextBlockHelper),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Inherits));

      [AttachedPropertyBrowsableForType(typeof(DependencyObject))]
      public static bool GetAutomaticToolTipEnabled(DependencyObject element)
      {
         if (element == null) throw new ArgumentNullException("element");

         return (bool)element.GetValue(AutomaticToolTipEnabledProperty);
      }

      public static void SetAutomaticToolTipEnabled(DependencyObject element, bool value)
      {
         if (element == null) throw new ArgumentNullException("element");

         element.SetValue(AutomaticToolTipEnabledProperty, value);
      }
      #endregion

      #region WholeWordWrap property
      /// <summary>
      /// Defaults to false; only blocks with it set to true get their TextWrapping rewritten by
      /// EvaluateWordWrapPossible.
      /// </summary>
      public static readonly DependencyProperty WholeWordWrapProperty =
        DependencyProperty.RegisterAttached("WholeWordWrap", typeof(bool), typeof(TextBlockHelper), new UIPropertyMetadata(false));

      [AttachedPropertyBrowsableForType(typeof(DependencyObject))]
      public static bool GetWholeWordWrap(DependencyObject element)
      {
         if (element == null) throw new ArgumentNullException("element");
         return (bool)element.GetValue(WholeWordWrapProperty);
      }

      public static void SetWholeWordWrap(DependencyObject element, bool value)
      {
         if (element == null) throw new ArgumentNullException("element");
         element.SetValue(WholeWordWrapProperty, value);
      }
      #endregion

      /// <summary>
      /// Class handlers fire for every TextBlock in the application, and passing true makes them
      /// run even after another handler has marked the event handled. They are registered only once
      /// the class is first used, for example through one of its attached properties.
      /// </summary>
      static TextBlockHelper()
      {
         EventManager.RegisterClassHandler(typeof(TextBlock), TextBlock.SizeChangedEvent, new SizeChangedEventHandler(OnTextBlockSizeChanged), true);
         EventManager.RegisterClassHandler(typeof(TextBlock), Binding.TargetUpdatedEvent, new EventHandler<DataTransferEventArgs>(OnTargetUpdated), true);
      }

      private static void OnTextBlockSizeChanged(object sender, SizeChangedEventArgs e)
      {
         TextBlock textBlock = sender as TextBlock;
         if (textBlock == null) return;

         // Only width changes matter; a height-only change leaves both flags as they are.
         // ignoreArrangeValid is false here, so a block in mid-layout keeps its previous
         // IsTextTrimmed.
         if (e.WidthChanged)
         {
            // Wrapping is decided before trimming, so CalculateIsTextTrimmed measures with the
            // mode just chosen.
            EvaluateWordWrapPossible(textBlock);
            EvaluateIsTextTrimmed(textBlock, false);
         }
      }

      private static void OnTargetUpdated(object sender, DataTransferEventArgs e)
      {
         TextBlock textBlock = sender as TextBlock;
         if (textBlock == null) return;

         // TargetUpdated is raised only for bindings with NotifyOnTargetUpdated set, and only a
         // Text target triggers re-evaluation. Passing true measures the new text even while the
         // arrange pass is still invalid.
         if (e.Property.Name.Equals("Text"))
         {
            EvaluateWordWrapPossible(textBlock);
            EvaluateIsTextTrimmed(textBlock, true);
         }
      }

      private static void EvaluateIsTextTrimmed(TextBlock textBlock, bool ignoreArrangeValid)
      {
         if (textBlock.TextTrimming == TextTrimming.None)
         {
            SetIsTextTrimmed(textBlock, false);
            return;
         }

         SetIsTextTrimmed(textBlock, CalculateIsTextTrimmed(textBlock, ignoreArrangeValid));
      }

      private static bool CalculateIsTextTrimmed(TextBlock textBlock, bool ignoreArrangeValid)
      {
         // don't evaluate in all cases
         // for example a column in the ListView is smaller than the Width and we have to evaluate the IsTextTrimmed in the Measure Part
         // but at the end we get an ArrangeValid so we don't have to change anything
         if (!ignoreArrangeValid && !textBlock.IsArrangeValid)
         {
            return GetIsTextTrimmed(textBlock);
         }

         // Only TextWrapping.Wrap takes the height comparison; NoWrap and WrapWithOverflow are
         // both judged by single-line width.
         bool wordWrap = (textBlock.TextWrapping == TextWrapping.Wrap);

         // Create a typeface from the UIElement's font properties
         Typeface typeface = new Typeface(
             textBlock.FontFamily,
             textBlock.FontStyle,
             textBlock.FontWeight,
             textBlock.FontStretch);

         if (wordWrap)
         {
            // Create the initial formatted text string.
            FormattedText formattedText = new FormattedText(
                textBlock.Text,
                CultureInfo.CurrentCulture,
                textBlock.FlowDirection,
                typeface,
                textBlock.FontSize,
                textBlock.Foreground);

            // set to max width
            // if the wrapping is enabled the Height will grow based on the MaxTextWidth
            formattedText.MaxTextWidth = textBlock.ActualWidth;

            // Example: at ActualWidth 100 the text wraps to three 16px lines, height 48. Against
            // ActualHeight 32 the excess of 16 passes the 0.0001 tolerance, so the text counts as
            // trimmed; with layout rounding a height of 32.3 rounds to 32 and does not.
            var realHeight = formattedText.Height;
            if (textBlock.UseLayoutRounding)
            {
               realHeight = Math.Round(realHeight);
            }

            return (realHeight - textBlock.ActualHeight) > 0.0001;
         }
         else
         {
            FormattedText formattedText = new FormattedText(
                textBlock.Text,
                CultureInfo.CurrentCulture,
                textBlock.FlowDirection,
                typeface,
                textBlock.FontSize,
                textBlock.Foreground);

            // Unwrapped text is measured on one line. A natural width of 120.4 rounds to 120 with
            // layout rounding and is not trimmed at ActualWidth 120, while 121 is.
            var realWidth = formattedText.Width;
            if (textBlock.UseLayoutRounding)
            {
               realWidth = Math.Round(realWidth);
            }

            return (realWidth - textBlock.ActualWidth) > 0.0001;
         }
      }

      /// <summary>
      /// Returns false for Chinese and Korean UI cultures, which turns WholeWordWrap off for them;
      /// Japanese stays enabled, and GetFirstWord returns only its first character.
      /// </summary>
      private static bool IsCurrentLanguageValid()
      {
         string cultureLanguage = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

         //For cjk the WholeWordWrap doesn't make much sence
         switch (cultureLanguage)
         {
            //These languages are not valid
            case "zh":
            case "ko":
               return false;
         }

         return true;
      }

      private static string GetFirstWord(string text)
      {
         string cultureLanguage = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
         if (cultureLanguage == "ja" && text.Length > 0)
         {
            return text[0].ToString();
         }

         // Splitting into at most two parts with empty entries removed yields the leading word:
         // "Convert/Export files" gives "Convert". Empty text gives no parts and returns
         // string.Empty.
         string[] words = text.Split(new char[] { ' ', '/', ',', '.', ':', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
         if (words.Length >= 1)
         {
            return words[0];
         }

         return string.Empty;
      }

      /// <summary>
      /// Measures only the first word and picks the wrapping mode from it. It exits without change
      /// until layout is arranged, when WholeWordWrap is off, or for Chinese and Korean.
      /// </summary>
      private static void EvaluateWordWrapPossible(TextBlock textBlock)
      {
         if (!textBlock.IsArrangeValid) return;
         if (!GetWholeWordWrap(textBlock)) return;
         if (!IsCurrentLanguageValid()) return;

         Typeface typeface = new Typeface(
            textBlock.FontFamily,
            textBlock.FontStyle,
            textBlock.FontWeight,
            textBlock.FontStretch);

         FormattedText formattedText = new FormattedText(
            GetFirstWord(textBlock.Text),
            CultureInfo.CurrentCulture,
            textBlock.FlowDirection,
            typeface,
            textBlock.FontSize,
            textBlock.Foreground);

         // Both the natural width and MinWidth must exceed the block. For example, a first word
         // 80px wide in a 60px block selects NoWrap, so Wrap cannot break that word across lines.
         // Otherwise Wrap is set, which overwrites any wrapping assigned elsewhere.
         if (formattedText.Width > textBlock.ActualWidth &&
             formattedText.MinWidth > textBlock.ActualWidth)
         {
            // first word wouldnt fit, switch to NoWrap
            textBlock.TextWrapping = TextWrapping.NoWrap;
         }
         else
         {
            textBlock.TextWrapping = TextWrapping.Wrap;
         }
      }
   }
}
