/*
 * Skin part whose dictionary is built from system colors and can be cached in _colorResources.
 * SystemColorsChanged drops that cache so MyDictionary builds a new one on its next call. It
 * recognizes its dictionaries by reference to itself, not by name.
 */
using System.Windows;
using Ellemex.Framework.UXLibrary.Helper;

namespace Ellemex.Framework.UXLibrary.Skins {
    internal abstract class SystemColorSkinPart : SkinPartBase, ISystemColorSlave {
        protected ResourceDictionary _colorResources;

        protected ResourceDictionary MyDictionary()
        {
            if (_colorResources == null)
                _colorResources = CreateMyDictionary();
            return _colorResources;
        }

        /// <summary>
        /// Replaces the name match: only a dictionary whose AddOn is this very object counts, so
        /// parts that share a name do not remove each other's dictionaries.
        /// </summary>
        protected override bool IsMyResourceDictionary(ResourceDictionary rd) {
            var result = false;
            var ssrd = rd as SkinResourceDictionary;
            if (ssrd != null) {
                if (ssrd.AddOn == this)
                    result = true;
            }
            return result;
        }

        internal SystemColorSkinPart(string name) : base(name) {
        }

        public void SystemColorsChanged() {
            _colorResources = null;
        }

        /// <summary>
        /// Pairs a resource key with a color; Name is fixed after construction while Color can be
        /// reassigned.
        /// </summary>
        protected class NamedColor {
            internal NamedColor(string name, System.Windows.Media.Color c) {
                Name = name;
                Color = c;
            }

            public string Name { get; private set; }
            public System.Windows.Media.Color Color { get; set; }
        }
    }
}
