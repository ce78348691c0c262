/*
 * Builds text from a format source and named argument sources by binding all of them into one
 * NamedFormatHelper, then binding targets to that helper's Value. The constructor wires the helper
 * once, and Assign can then be called for any number of targets, which all read the same helper.
 */
namespace Ellemex.Framework.UXLibrary
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Helper;
    using Toolkit;

    internal class CompoundImpl : PlainImpl
    {
        private NamedFormatHelper FormatHelper = new NamedFormatHelper();

        private IPlainTextSource FormatString;
        private Dictionary<string, IPlainTextSource> Arguments;

        public CompoundImpl(IPlainTextSource formatString, Dictionary<string, IPlainTextSource> arguments)
        {
            FormatString = formatString;
            // A null dictionary means no arguments, but formatString itself must be non-null,
            // since CreateHelperItems calls Assign on it.
            Arguments = arguments ?? new Dictionary<string, IPlainTextSource>();

            CreateHelperItems();
        }

        private void CreateHelperItems()
        {
            FormatString.Assign(FormatHelper, NamedFormatHelper.NamedFormatProperty);
            FormatHelper.AllowForeignTags = true;

            foreach (var arg in Arguments)
            {
                // One NamedFormatArgument is created per key, and the argument's text flows into
                // its Value through Assign.
                NamedFormatArgument thisArg = new NamedFormatArgument { Key = arg.Key };
                FormatHelper.Arguments.Add(thisArg);
                arg.Value.Assign(thisArg, NamedFormatArgument.ValueProperty);
            }
        }

        public override void Assign(FrameworkElement fe, DependencyProperty dp)
        {
            fe.SetBinding(dp, new Binding(NamedFormatHelper.ValueProperty.Name) { Source = FormatHelper });
        }

        public override IEnumerable<FrameworkElement> AuxilliaryElements
        {
            get
            {
                // The helper comes last, so whoever hosts the auxiliary elements also hosts the
                // object the bindings in Assign read from.
                return (from item in Arguments.Values
                        from aux in item.AuxilliaryElements
                        select aux
                        ).Concat(FormatString.AuxilliaryElements).Concat(new[] { FormatHelper });
            }
        }
    }
}
