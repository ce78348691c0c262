using System.Windows;
using System.Windows.Media;

namespace Ellemex.Framework.UXLibrary.Helper
{
    /// <summary>Helper for Button icons</summary>
    /// <remarks>This helper class is in place to define button icons per DataTemplate rather than per button instance. The button's Template needs to use respective properties to extract the right icon. The following properties are supported: Default, Hovered, Pressed, Disabled.</remarks>
    
    public static class ButtonIcon
    {
        /// <summary>
        /// Each image property has a read-only IsXSupplied companion that the change callback keeps
        /// equal to "value is not null". Templates can trigger on the flag instead of comparing
        /// images. The default is null and the flag defaults to false, so both agree before any
        /// change. A value coming from a style or template also fires the callback, and the flag is
        /// then stored as a local value on that element.
        /// </summary>
        public static readonly DependencyProperty DefaultProperty = DependencyProperty.RegisterAttached("Default", typeof(ImageSource), typeof(ButtonIcon), new UIPropertyMetadata(null, (d,e) => d.SetValue(IsDefaultSuppliedPropertyKey, e.NewValue != null)));
        /// <summary>
        /// The key is public, so other code can write the flag directly. The next change of Default
        /// overwrites it again.
        /// </summary>
        public static readonly DependencyPropertyKey IsDefaultSuppliedPropertyKey = DependencyProperty.RegisterAttachedReadOnly("IsDefaultSupplied", typeof(bool), typeof(ButtonIcon), new UIPropertyMetadata(false));
        /// <summary>
        /// Read side of the flag, for bindings and triggers.
        /// </summary>
        public static readonly DependencyProperty IsDefaultSuppliedProperty = IsDefaultSuppliedPropertyKey.DependencyProperty;
        /// <summary>
        /// Same pattern as Default: setting Hovered to a non-null image sets IsHoveredSupplied to
        /// true, and clearing it sets it back to false.
        /// </summary>
        public static readonly DependencyProperty HoveredProperty = DependencyProperty.RegisterAttached("Hovered", typeof(ImageSource), typeof(ButtonIcon), new UIPropertyMetadata(null, (d, e) => d.SetValue(IsHoveredSuppliedPropertyKey, e.NewValue != null)));
        public static readonly DependencyPropertyKey IsHoveredSuppliedPropertyKey = DependencyProperty.RegisterAttachedReadOnly("IsHoveredSupplied", typeof(bool), typeof(ButtonIcon), new UIPropertyMetadata(false));
        public static readonly DependencyProperty IsHoveredSuppliedProperty = IsHoveredSuppliedPropertyKey.DependencyProperty;
        /// <summary>
        /// Same pattern: IsDisabledSupplied follows whether Disabled is non-null.
        /// </summary>
        public static readonly DependencyProperty DisabledProperty = DependencyProperty.RegisterAttached("Disabled", typeof(ImageSource), typeof(ButtonIcon), new UIPropertyMetadata(null, (d,e) => d.SetValue(IsDisabledSuppliedPropertyKey, e.NewValue != null)));
        public static readonly DependencyPropertyKey IsDisabledSuppliedPropertyKey = DependencyProperty.RegisterAttachedReadOnly("IsDisabledSupplied", typeof(bool), typeof(ButtonIcon), new UIPropertyMetadata(false));
        public static readonly DependencyProperty IsDisabledSuppliedProperty = IsDisabledSuppliedPropertyKey.DependencyProperty;
        /// <summary>
        /// Same pattern: IsCheckedSupplied follows whether Checked is non-null.
        /// </summary>
        public static readonly DependencyProperty CheckedProperty = DependencyProperty.RegisterAttached("Checked", typeof(ImageSource), typeof(ButtonIcon), new UIPropertyMetadata(null, (d,e) => d.SetValue(IsCheckedSuppliedPropertyKey, e.NewValue != null)));
        public static readonly DependencyPropertyKey IsCheckedSuppliedPropertyKey = DependencyProperty.RegisterAttachedReadOnly("IsCheckedSupplied", typeof(bool), typeof(ButtonIcon), new UIPropertyMetadata(false));
        public static readonly DependencyProperty IsCheckedSuppliedProperty = IsCheckedSuppliedPropertyKey.DependencyProperty;
        /// <summary>
        /// Same pattern: IsPressedSupplied follows whether Pressed is non-null.
        /// </summary>
        public static readonly DependencyProperty PressedProperty = DependencyProperty.RegisterAttached("Pressed", typeof(ImageSource), typeof(ButtonIcon), new UIPropertyMetadata(null, (d,e) => d.SetValue(IsPressedSuppliedPropertyKey, e.NewValue != null)));
        public static readonly DependencyPropertyKey IsPressedSuppliedPropertyKey = DependencyProperty.RegisterAttachedReadOnly("IsPressedSupplied", typeof(bool), typeof(ButtonIcon), new UIPropertyMetadata(false));
        public static readonly DependencyProperty IsPressedSuppliedProperty = IsPressedSuppliedPropertyKey.DependencyProperty;
        /// <summary>
        /// Also tracked for null. This class only stores the value and never derives it from the
        /// state images; whatever sets it decides which image is effective.
        /// </summary>
        public static readonly DependencyProperty InternalEffectiveSourceProperty = DependencyProperty.RegisterAttached("InternalEffectiveSource", typeof(ImageSource), typeof(ButtonIcon), new UIPropertyMetadata(null, (d, e) => d.SetValue(IsInternalEffectiveSourceSuppliedPropertyKey, e.NewValue != null)));
        public static readonly DependencyPropertyKey IsInternalEffectiveSourceSuppliedPropertyKey = DependencyProperty.RegisterAttachedReadOnly("IsInternalEffectiveSourceSupplied", typeof(bool), typeof(ButtonIcon), new UIPropertyMetadata(false));
        public static readonly DependencyProperty IsInternalEffectiveSourceSuppliedProperty = IsInternalEffectiveSourceSuppliedPropertyKey.DependencyProperty;
        /// <summary>
        /// Icons are placed Inline unless set otherwise.
        /// </summary>
        public static readonly DependencyProperty VerticalPlacementProperty = DependencyProperty.RegisterAttached("VerticalPlacement", typeof (ButtonIconVerticalPlacement), typeof (ButtonIcon), new UIPropertyMetadata(ButtonIconVerticalPlacement.Inline));
        /// <summary>
        /// A separate attached property owned by ButtonIcon, not
        /// FrameworkElement.HorizontalAlignment. In XAML it is written with the ButtonIcon owner
        /// prefix and defaults to Left.
        /// </summary>
        public static readonly DependencyProperty HorizontalAlignmentProperty = DependencyProperty.RegisterAttached("HorizontalAlignment", typeof (ButtonIconHorizontalAlignment), typeof (ButtonIcon), new UIPropertyMetadata(ButtonIconHorizontalAlignment.Left));

        #region Attached Properties

        /// <summary>Gets the value of the Default property</summary>
        /// <param name="obj">uiElement being queried for the value of the Default property.</param>
        /// <returns>Current Default value</returns>
        public static ImageSource GetDefault(DependencyObject obj) => (ImageSource)obj.GetValue(DefaultProperty);

        /// <summary>Sets the Default property on uiElement to the new value.</summary>
        /// <param name="obj">uiElement whose Default property is being set.</param>
        /// <param name="value">new Default value.</param>
        public static void SetDefault(DependencyObject obj, ImageSource value) => obj.SetValue(DefaultProperty, value);

        /// <summary>Determines whether Default has been set.</summary>
        /// <param name="obj">uiElement being queried for the set of the Default property</param>
        /// <returns>true if Default is set, false if not set.</returns>
        public static bool GetIsDefaultSupplied(DependencyObject obj) => (bool)obj.GetValue(IsDefaultSuppliedProperty);

        /// <summary>Gets the value of the Hovered property</summary>
        /// <param name="obj">uiElement being queried for the value of the Hovered property.</param>
        /// <returns>Current Hovered value</returns>
        public static ImageSource GetHovered(DependencyObject obj) => (ImageSource)obj.GetValue(HoveredProperty);

        /// <summary>Sets the Hovered property on uiElement to the new value.</summary>
        /// <param name="obj">uiElement whose Hovered property is being set.</param>
        /// <param name="value">new Hovered value.</param>
        public static void SetHovered(DependencyObject obj, ImageSource value) => obj.SetValue(HoveredProperty, value);

        /// <summary>Determines whether Hovered has been set.</summary>
        /// <param name="obj">uiElement being queried for the set of the Hovered property</param>
        /// <returns>true if Hovered is set, false if not set.</returns>
        public static bool GetIsHoveredSupplied(DependencyObject obj) => (bool)obj.GetValue(IsHoveredSuppliedProperty);

        /// <summary>Gets the value of the Disabled property</summary>
        /// <param name="obj">uiElement being queried for the value of the Disabled property.</param>
        /// <returns>Current Disabled value</returns>
        public static ImageSource GetDisabled(DependencyObject obj) => (ImageSource)obj.GetValue(DisabledProperty);

        /// <summary>Sets the Disabled property on uiElement to the new value.</summary>
        /// <param name="obj">uiElement whose Disabled property is being set.</param>
        /// <param name="value">new Disabled value.</param>
        public static void SetDisabled(DependencyObject obj, ImageSource value) => obj.SetValue(DisabledProperty, value);

        /// <summary>Determines whether Disabled has been set.</summary>
        /// <param name="obj">uiElement being queried for the set of the Disabled property</param>
        /// <returns>true if Disabled is set, false if not set.</returns>
        public static bool GetIsDisabledSupplied(DependencyObject obj) => (bool)obj.GetValue(IsDisabledSuppliedProperty);

        /// <summary>Gets the value of the Checked property</summary>
        /// <param name="obj">uiElement being queried for the value of the Checked property.</param>
        /// <returns>Current Checked value</returns>
        public static ImageSource GetChecked(DependencyObject obj) => (ImageSource)obj.GetValue(CheckedProperty);

        /// <summary>Sets the Checked property on uiElement to the new value.</summary>
        /// <param name="obj">uiElement whose Checked property is being set.</param>
        /// <param name="value">new Checked value.</param>
        public static void SetChecked(DependencyObject obj, ImageSource value) => obj.SetValue(CheckedProperty, value);

        /// <summary>Determines whether Checked has been set.</summary>
        /// <param name="obj">uiElement being queried for the set of the Checked property</param>
        /// <returns>true if Checked is set, false if not set.</returns>
        public static bool GetIsCheckedSupplied(DependencyObject obj) => (bool)obj.GetValue(IsCheckedSuppliedProperty);

        /// <summary>Gets the value of the Pressed property</summary>
        /// <param name="obj">uiElement being queried for the value of the Pressed property.</param>
        /// <returns>Current Pressed value</returns>
        public static ImageSource GetPressed(DependencyObject obj) => (ImageSource)obj.GetValue(PressedProperty);

        /// <summary>Sets the Pressed property on uiElement to the new value.</summary>
        /// <param name="obj">uiElement whose Pressed property is being set.</param>
        /// <param name="value">new Pressed value.</param>
        public static void SetPressed(DependencyObject obj, ImageSource value) => obj.SetValue(PressedProperty, value);

        /// <summary>Determines whether Pressed has been set.</summary>
        /// <param name="obj">uiElement being queried for the set of the Pressed property</param>
        /// <returns>true if Pressed is set, false if not set.</returns>
        public static bool GetIsPressedSupplied(DependencyObject obj) => (bool)obj.GetValue(IsPressedSuppliedProperty);

        /// <summary>Gets the value of the InternalEffectiveSource property</summary>
        /// <param name="obj">uiElement being queried for the value of the InternalEffectiveSource property.</param>
        /// <returns>Current InternalEffectiveSource value</returns>
        public static ImageSource GetInternalEffectiveSource(DependencyObject obj) => (ImageSource)obj.GetValue(InternalEffectiveSourceProperty);

        /// <summary>Sets the InternalEffectiveSource property on uiElement to the new value.</summary>
        /// <param name="obj">uiElement whose InternalEffectiveSource property is being set.</param>
        /// <param name="value">new InternalEffectiveSource value.</param>
        public static void SetInternalEffectiveSource(DependencyObject obj, ImageSource value) => obj.SetValue(InternalEffectiveSourceProperty, value);

        /// <summary>Determines whether InternalEffectiveSource has been set.</summary>
        /// <param name="obj">uiElement being queried for the set of the InternalEffectiveSource property</param>
        /// <returns>true if InternalEffectiveSource is set, false if not set.</returns>
        public static bool GetIsInternalEffectiveSourceSupplied(DependencyObject obj) => (bool)obj.GetValue(IsInternalEffectiveSourceSuppliedProperty);
        #endregion
        #region Property getter methods
        /// <summary>
        /// XAML finds attached properties through these GetX/SetX method names, so renaming them
        /// breaks markup that uses VerticalPlacement or HorizontalAlignment.
        /// </summary>
        public static ButtonIconVerticalPlacement GetVerticalPlacement(DependencyObject obj) => (ButtonIconVerticalPlacement)obj.GetValue(VerticalPlacementProperty);
        public static void SetVerticalPlacement(DependencyObject obj, ButtonIconVerticalPlacement value) => obj.SetValue(VerticalPlacementProperty, value);
        public static ButtonIconHorizontalAlignment GetHorizontalAlignment(DependencyObject obj) => (ButtonIconHorizontalAlignment)obj.GetValue(HorizontalAlignmentProperty);
        public static void SetHorizontalAlignment(DependencyObject obj, ButtonIconHorizontalAlignment value) => obj.SetValue(HorizontalAlignmentProperty, value);
        #endregion
    }
}
