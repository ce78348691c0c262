/*
 * A text source backed by a resource lookup, either by a fixed key or by a key that itself comes
 * from another text source. In the indirect case, a DoubleDynamicResource receives the key through
 * a binding and exposes the looked-up value, which targets then bind to.
 */
using System.Windows;

namespace Ellemex.Framework.UXLibrary
{
    using System.Collections.Generic;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Helper;
    using Toolkit;

    [System.Diagnostics.DebuggerDisplay( "DynamicResource {TextID}" )]
    internal class DynamicResourceImpl : PlainImpl
    {
        /// <summary>
        /// Resource key for the direct mode; it is null in the indirect mode, and so is the
        /// debugger display.
        /// </summary>
        protected string TextID;

        protected IPlainTextSource IndirectSource;
        protected DoubleDynamicResource IndirectHelper;

        public DynamicResourceImpl(string sourceID)
        {
            TextID = sourceID;
        }
        /// <summary>
        /// The key source is bound here, so the helper is ready before Assign is called.
        /// </summary>
        public DynamicResourceImpl(IPlainTextSource textSource)
        {
            IndirectSource = textSource;
            IndirectHelper = new DoubleDynamicResource();

            textSource.Assign(IndirectHelper, DoubleDynamicResource.ResourceKeyProperty);
        }

        public override IEnumerable<FrameworkElement> AuxilliaryElements
        {
            get
            {
                // With a fixed key there is nothing to host, so the sequence is empty.
                if (IndirectSource != null)
                {
                    foreach (var item in IndirectSource.AuxilliaryElements)
                        yield return item;
                    yield return IndirectHelper;
                }
            }
        }

        public override void Assign(FrameworkElement fe, DependencyProperty dp)
        {
            if (IndirectSource == null)
                // have not been able to do it with XAML Binding, so this here will remain code
                fe.SetResourceReference(dp, TextID);
            else
                // the standart Binding is enough, because the target Class is a DepedendencyObject
                fe.SetBinding(dp, new Binding(DoubleDynamicResource.ResourceValueProperty.Name) {Source = IndirectHelper});
        }
    }
}
