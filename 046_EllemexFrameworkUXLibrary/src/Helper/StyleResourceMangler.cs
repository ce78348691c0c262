/*
 * Merges a base style with an override style and stores the result under a key in a resource
 * dictionary. The base class recomputes the result whenever any of its three parameters changes,
 * and the two subclasses differ only in which dictionary receives it. The control variant writes
 * into its inner ContentControl's own resources, which it clears first, so only the hosted content
 * sees the merged style. The filler variant is zero-sized and writes into a dictionary assigned to
 * it. The key falls back to a style's target type, and a missing base style is looked up as a
 * resource.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace Ellemex.Framework.UXLibrary.Helper
{
    /// <summary>
    /// Contains classes and routines that generate a resource dictionary out of
    /// merging base and overriding resources.
    /// </summary>
    public abstract class StyleResourceManglerBase : Decorator
    {
        /// <summary>
        /// Any object may serve as the key. When it is null, UpdateValue falls back to a style's
        /// target type.
        /// </summary>
        public static readonly DependencyProperty OverrideResourceKeyProperty = DependencyProperty.Register(
            "OverrideResourceKey",
            typeof(object),
            typeof(StyleResourceManglerBase),
            new PropertyMetadata(OnParametersChanged));
        public object OverrideResourceKey
        {
            get { return GetValue(OverrideResourceKeyProperty); }
            set { SetValue(OverrideResourceKeyProperty, value); }
        }

        public static readonly DependencyProperty BaseStyleProperty = DependencyProperty.Register(
            "BaseStyle",
            typeof(Style),
            typeof(StyleResourceManglerBase),
            new PropertyMetadata(OnParametersChanged));
        public Style BaseStyle
        {
            get { return (Style)GetValue(BaseStyleProperty); }
            set { SetValue(BaseStyleProperty, value); }
        }

        public static readonly DependencyProperty MergedStyleProperty = DependencyProperty.Register(
            "MergedStyle",
            typeof(Style),
            typeof(StyleResourceManglerBase),
            new PropertyMetadata(OnParametersChanged));
        public Style MergedStyle
        {
            get { return (Style)GetValue(MergedStyleProperty); }
            set { SetValue(MergedStyleProperty, value); }
        }

        /// <summary>
        /// This callback is shared by all three parameters, and each change reruns the whole merge.
        /// </summary>
        private static void OnParametersChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var mangler = (StyleResourceManglerBase)d;
            mangler.UpdateValue();
        }

        /// <summary>
        /// A null dictionary makes UpdateValue skip the merge entirely.
        /// </summary>
        protected abstract ResourceDictionary PreparedDictionary { get; }

        protected void UpdateValue()
        {
            var rd = PreparedDictionary;
            if (rd == null)
                return;

            // Example: with OverrideResourceKey null and a MergedStyle targeting Button, the key
            // is typeof(Button). If neither style has a TargetType, the method returns without
            // writing anything.
            var key = OverrideResourceKey
                   ?? (MergedStyle == null ? null : MergedStyle.TargetType) 
                   ?? (BaseStyle == null ? null : BaseStyle.TargetType);
            if (key == null)
                return;

            // Without an explicit BaseStyle, the style is looked up by key from this element
            // upward, so the result depends on where the element sits. A resource under that key
            // that is not a Style yields null.
            var baseStyle = BaseStyle ?? TryFindResource(key) as Style;

            var mergedStyle = StyleMergeBackend.MergeStyles(baseStyle, MergedStyle);
            // The indexer replaces any entry already stored under the same key.
            rd[key] = mergedStyle;
        }
    }

    /// <summary>
    /// <see cref="StyleResourceManglerBase"/>-Codefront, um ein FrameworkElement als konstanter Bestandteil eines ControlTemplates zu nutzen.
    /// </summary>
    [ContentProperty("Content")]
    public class StyleResourceManglerControl : StyleResourceManglerBase
    {
        private ContentControl cc;
        
        public StyleResourceManglerControl()
        {
            // Focusable is false, so the wrapper is not a tab stop of its own.
            cc = new ContentControl { Focusable = false };

            cc.SetBinding(
                ContentControl.ContentProperty,
                new Binding("Content") { Source = this });

            // The inner control becomes the decorator's only child, and its resources are the ones
            // filled by PreparedDictionary.
            Child = cc;
        }

        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
            "Content",
            typeof(FrameworkElement),
            typeof(StyleResourceManglerControl));
        public FrameworkElement Content
        {
            get { return (FrameworkElement)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        protected override ResourceDictionary PreparedDictionary
        {
            get
            {
                var prepared = cc.Resources;
                // Everything is cleared on each update, so only the latest key remains. For
                // example, changing the key from Button to a custom key removes the Button entry.
                prepared.Clear();
                return prepared;
            }
        }
    }

    /// <summary>
    /// Mangler für den Einsatz in einer Resource wie Globals.Dictionary
    /// </summary>
    public class StyleResourceManglerFiller : StyleResourceManglerBase
    {
        public StyleResourceManglerFiller()
        {
            // A size of zero lets it sit in a tree or resource without taking layout space.
            this.Width = 0d;
            this.Height = 0d;
        }

        public static readonly DependencyProperty TargetDictionaryProperty = DependencyProperty.Register(
            "TargetDictionary",
            typeof(ResourceDictionary),
            typeof(StyleResourceManglerFiller),
            new UIPropertyMetadata(
                new PropertyChangedCallback((d, e) =>
                                            {
                                                // Assigning a dictionary runs the merge immediately.
                                                // A null dictionary makes UpdateValue do nothing,
                                                // and entries written earlier into a dictionary are
                                                // not removed.
                                                var mangler = (StyleResourceManglerFiller)d;
                                                mangler.UpdateValue();
                                            })));
        public ResourceDictionary TargetDictionary
        {
            get { return (ResourceDictionary)GetValue(TargetDictionaryProperty); }
            set { SetValue(TargetDictionaryProperty, value); }
        }

        protected override ResourceDictionary PreparedDictionary
        {
            get { return TargetDictionary; }
        }
    }
}
