/*
 * Turns a bracket-tag format and a collection of key/value argument elements into Value, so XAML
 * can fill placeholders through bindings. Property callbacks, collection changes and each
 * argument's Changed event all lead to Update, which rebuilds Value from scratch each time.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.UXLibrary.Helper
{
    /// <summary>
    /// Value is NamedFormat with each [Key] tag replaced by the Value of the argument with that
    /// Key (see <see cref="StringExtensions.NamedFormat"/>). It is recomputed whenever the format or
    /// any argument changes. A tag with no argument is kept when AllowForeignTags is true;
    /// otherwise the format is rejected and Value becomes an empty string. A null format gives
    /// null.
    /// </summary>
    public class NamedFormatHelper : InvisibleHelperElement
    {
        public NamedFormatHelper()
        {
            // The handler is attached before any item can be added, so every argument added later,
            // including from markup, gets hooked through OnArgumentsChanged.
            Arguments = new ObservableCollection<NamedFormatArgument>();
            Arguments.CollectionChanged += OnArgumentsChanged;
        }

        public ObservableCollection<NamedFormatArgument> Arguments { get; private set; }

        public bool AllowForeignTags
        {
            get { return (bool)GetValue(AllowForeignTagsProperty); }
            set { SetValue(AllowForeignTagsProperty, value); }
        }
        public string NamedFormat
        {
            get { return (string)GetValue(NamedFormatProperty); }
            set { SetValue(NamedFormatProperty, value); }
        }
        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public static readonly DependencyProperty AllowForeignTagsProperty = DependencyProperty.Register("AllowForeignTags",
            typeof(bool), typeof(NamedFormatHelper), new PropertyMetadata(false, UpdateValue));
        public static readonly DependencyProperty NamedFormatProperty = DependencyProperty.Register("NamedFormat",
            typeof(string), typeof(NamedFormatHelper), new PropertyMetadata(UpdateValue));
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
            typeof(string), typeof(NamedFormatHelper));

        private void OnArgumentsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Detaching removed arguments stops an element that no longer belongs here from
            // triggering updates of this helper.
            if (e.OldItems != null)
                foreach (NamedFormatArgument arg in e.OldItems)
                    arg.Changed -= OnArgumentChanged;
            if (e.NewItems != null)
                foreach (NamedFormatArgument arg in e.NewItems)
                    arg.Changed += OnArgumentChanged;
            // Recomputes even when only the set of arguments changed, because adding or removing
            // an argument can fill or empty a tag.
            Update();
        }

        private void OnArgumentChanged(object sender, EventArgs e)
        {
            Update();
        }

        private static void UpdateValue(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((NamedFormatHelper)d).Update();
        }

        private void Update()
        {
            string format = NamedFormat;
            if (format == null)
            {
                // A null marks a missing format, distinct from the empty string that a rejected
                // format gives.
                Value = null;
                return;
            }

            // Arguments with a null Key are skipped here and in the final call, so they neither
            // cover a tag nor reach NamedFormat. For a duplicate Key, the later argument's Value
            // wins, because NamedFormat overwrites earlier pairs.
            var keys = Arguments.Where(a => a.Key != null).Select(a => a.Key).ToList();
            if (!AllowForeignTags)
            {
                // The same regex as NamedFormat is used, so only [NAME] tags count and bbcode such
                // as [/B] never makes a format foreign. Example: format "[A] of [B]" with only key
                // A finds "B", logs an error and sets Value to "".
                var foreign = StringExtensions.NamedTag.Matches(format).Cast<System.Text.RegularExpressions.Match>()
                    .Select(m => m.Groups[1].Value).FirstOrDefault(name => !keys.Contains(name));
                if (foreign != null)
                {
                    Logger.Error("Named format has a tag with no argument: " + foreign, format);
                    Value = "";
                    return;
                }
            }

            // Arguments are flattened into key, value pairs, and a null Value prints as nothing.
            // Example: "[N] files" with N = 3 gives "3 files".
            Value = format.NamedFormat(Arguments.Where(a => a.Key != null)
                .SelectMany(a => new[] { a.Key, a.Value }).ToArray());
        }
    }
}
