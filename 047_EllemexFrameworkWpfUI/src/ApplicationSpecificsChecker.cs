/*
 * Checks at startup that the application's resources supply an about box background image, an
 * application logo geometry and a branding brush. It throws a FrameworkException at the first
 * entry that is missing, has an incompatible type or is an unfrozen Freezable.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.Wpf.UI
{
    internal class ApplicationSpecificsChecker
    {
        /// <summary>
        /// Maps each required resource key to the type its value must be assignable to, so a
        /// subclass such as SolidColorBrush satisfies Brush.
        /// </summary>
        private static Dictionary<string, Type> expectedEntries =
            new Dictionary<string, Type>
                {
                    {
                        "Ellemex.Global.AboutBoxBackground", typeof (ImageSource)
                    },
                    {
                        "Ellemex.Global.ApplicationLogoGeometry", typeof (Geometry)
                    },
                    {
                        "Ellemex.Global.ApplicationBrandingBrush", typeof (Brush)
                    }
                };
        public ApplicationSpecificsChecker()
        {
            Application app = Application.Current;
            object tmp; 
            foreach (var kvp in expectedEntries)
            {
                // TryFindResource searches the application and system resources and returns null,
                // instead of throwing, when a key is absent.
                tmp = app.TryFindResource(kvp.Key);

                if (tmp == null)
                {
                    throw new FrameworkException("Expect the entry `" + kvp.Key +
                                                             "' in the global resource dictionary");
                }

                if (!kvp.Value.IsAssignableFrom(tmp.GetType()))
                {
                    throw new FrameworkException(String.Format(CultureInfo.InvariantCulture, "The global resource entry `{0}' is expected to have type `{1}', but has the incompatible type `{2}'", kvp.Key, kvp.Value, tmp.GetType()));
                }
                var freezable = tmp as Freezable;
                // All three expected types derive from Freezable, so in practice every value must
                // be frozen.
                if ((freezable != null) && !freezable.IsFrozen)
                {
                    throw new FrameworkException("The global resource `" + kvp.Key + "' is a Freezable and must be frozen");
                }
            }
        }

    }
}
