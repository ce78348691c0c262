/*
 * Declares inheritable WPF attached properties that hold button images for five visual states
 * (default, hover, disabled, checked, pressed), plus a content layout choice and a boolean flag.
 * Each property has a static getter and setter that reject a null target and otherwise just read
 * or write the dependency property. Nothing in this class reacts to a change, so the stored values
 * only take effect where a style, template or other code reads them. Because every property
 * inherits, a value set on a container flows down to descendant elements that do not set their
 * own.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Ellemex.Recode.Helper
{
    public static class ButtonHelper
    {
        #region Attached properties

        /// <summary>
        /// Image for the normal state; null by default and inherited, so setting it once on a panel
        /// gives every button inside the same image unless a button overrides it locally.
        /// </summary>
        public static readonly DependencyProperty ButtonIconDefaultProperty =
            DependencyProperty.RegisterAttached("ButtonIconDefault", typeof(ImageSource), typeof(ButtonHelper),new FrameworkPropertyMetadata{Inherits = true});

        /// <summary>
        /// Like every accessor in this class, throws ArgumentNullException for a null target
        /// instead of returning the default value.
        /// </summary>
        public static ImageSource GetButtonIconDefault(DependencyObject obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            return (ImageSource) obj.GetValue(ButtonIconDefaultProperty);
        }
        public static void SetButtonIconDefault(DependencyObject obj, ImageSource value)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            obj.SetValue(ButtonIconDefaultProperty, value);
        }

        #endregion Attached properties

        #region Attached properties

        /// <summary>
        /// Image for the mouse-over state; null by default and inherited down the element tree in
        /// the same way as the default image.
        /// </summary>
        public static readonly DependencyProperty ButtonIconHoverProperty =
            DependencyProperty.RegisterAttached("ButtonIconHover", typeof(ImageSource), typeof(ButtonHelper), new FrameworkPropertyMetadata { Inherits = true });

        public static ImageSource GetButtonIconHover(DependencyObject obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            return (ImageSource)obj.GetValue(ButtonIconHoverProperty);
        }
        public static void SetButtonIconHover(DependencyObject obj, ImageSource value)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            obj.SetValue(ButtonIconHoverProperty, value);
        }

        #endregion Attached properties

        #region Attached properties

        /// <summary>
        /// Image for the disabled state; null by default and inherited, with no fallback to the
        /// default image applied by this class.
        /// </summary>
        public static readonly DependencyProperty ButtonIconDisabledProperty =
            DependencyProperty.RegisterAttached("ButtonIconDisabled", typeof(ImageSource), typeof(ButtonHelper), new FrameworkPropertyMetadata { Inherits = true });

        public static ImageSource GetButtonIconDisabled(DependencyObject obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            return (ImageSource)obj.GetValue(ButtonIconDisabledProperty);
        }
        public static void SetButtonIconDisabled(DependencyObject obj, ImageSource value)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            obj.SetValue(ButtonIconDisabledProperty, value);
        }

        #endregion Attached properties

        #region Attached properties

        /// <summary>
        /// Image for the checked state; null by default and inherited; it only has meaning where
        /// the element can be checked.
        /// </summary>
        public static readonly DependencyProperty ButtonIconCheckedProperty =
            DependencyProperty.RegisterAttached("ButtonIconChecked", typeof(ImageSource), typeof(ButtonHelper), new FrameworkPropertyMetadata { Inherits = true });

        public static ImageSource GetButtonIconChecked(DependencyObject obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            return (ImageSource)obj.GetValue(ButtonIconCheckedProperty);
        }
        public static void SetButtonIconChecked(DependencyObject obj, ImageSource value)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            obj.SetValue(ButtonIconCheckedProperty, value);
        }

        #endregion Attached properties

        #region Attached properties

        /// <summary>
        /// Image for the pressed state; null by default and inherited; no event wiring here
        /// switches to it on press.
        /// </summary>
        public static readonly DependencyProperty ButtonIconPressedProperty =
            DependencyProperty.RegisterAttached("ButtonIconPressed", typeof(ImageSource), typeof(ButtonHelper), new FrameworkPropertyMetadata { Inherits = true });

        public static ImageSource GetButtonIconPressed(DependencyObject obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            return (ImageSource)obj.GetValue(ButtonIconPressedProperty);
        }
        public static void SetButtonIconPressed(DependencyObject obj, ImageSource value)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            obj.SetValue(ButtonIconPressedProperty, value);
        }

        #endregion Attached properties

        #region Attached properties

        /// <summary>
        /// Layout of image and text, defaulting to ImageLeftTextRight when neither the element nor
        /// any ancestor sets it; inherited like the image properties.
        /// </summary>
        public static readonly DependencyProperty ContentPlacementProperty =
            DependencyProperty.RegisterAttached("ContentPlacement", typeof(ContentPlacement), typeof(ButtonHelper), new FrameworkPropertyMetadata(ContentPlacement.ImageLeftTextRight, FrameworkPropertyMetadataOptions.Inherits));

        public static ContentPlacement GetContentPlacement(DependencyObject obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            return (ContentPlacement)obj.GetValue(ContentPlacementProperty);
        }
        public static void SetContentPlacement(DependencyObject obj, ContentPlacement value)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            obj.SetValue(ContentPlacementProperty, value);
        }

        #endregion Attached properties

        #region Attached properties

        /// <summary>
        /// Boolean flag defaulting to false and inherited, so setting it true on a container turns
        /// it on for all descendants that do not set it themselves.
        /// </summary>
        public static readonly DependencyProperty IsOnlyAdvertisingProperty =
            DependencyProperty.RegisterAttached("IsOnlyAdvertising", typeof(Boolean), typeof(ButtonHelper), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

        public static bool GetIsOnlyAdvertising(DependencyObject obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            return (bool)obj.GetValue(IsOnlyAdvertisingProperty);
        }
        public static void SetIsOnlyAdvertising(DependencyObject obj, bool value)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            obj.SetValue(IsOnlyAdvertisingProperty, value);
        }

        #endregion Attached properties
    }
}
