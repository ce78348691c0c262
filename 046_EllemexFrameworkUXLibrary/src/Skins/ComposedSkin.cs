/*
 * Skin made of ISkinPart pieces that insert themselves into a ResourceDictionary or remove
 * themselves from it. Before either operation, it appends once the part each registered provider
 * in Skinning.SkinPartProviders returns for this skin's Name. Subclasses may already have put
 * their own parts in skinParts. SystemColorSkin passes system color changes on to the parts that
 * implement ISystemColorSlave.
 */
using System.Collections.Generic;
using System.Windows;

namespace Ellemex.Framework.UXLibrary.Skins {
    internal abstract class ComposedSkin : ISkinInfo {
        public string Name { get; protected set; }
        public string UserFriendlyName { get { return Name; } }
        public bool IsHighContrast { get; protected set; }
        protected List<ISkinPart> skinParts = new List<ISkinPart>();

        /// <summary>
        /// Equality rests only on Name, compared ordinally, so two skin objects with the same name
        /// are equal. A null other is never equal.
        /// </summary>
        public bool Equals(ISkinInfo other) {
            return other != null && Name.Equals(other.Name, System.StringComparison.Ordinal);
        }

        public override string ToString() {
            return UserFriendlyName;
        }

        internal void RemoveSelf(ResourceDictionary rd) {
            LoadSkinParts();
            foreach (var skinPart in skinParts)
                skinPart.Remove(rd);
        }

        internal void AddSelf(ResourceDictionary rd) {
            LoadSkinParts();
            foreach (var skinPart in skinParts)
                skinPart.Add(rd);
        }

        /// <summary>
        /// Set after the first load, so providers are asked only once per skin object; a provider
        /// registered later is not picked up.
        /// </summary>
        private bool bHasLoadedForeignSkinParts = false;
        private void LoadSkinParts() {
            if (!bHasLoadedForeignSkinParts) {
                foreach (var provider in Skinning.SkinPartProviders) {
                    var part = provider.GetSkinPart(Name);
                    if (part != null)
                        skinParts.Add(part);
                }
                bHasLoadedForeignSkinParts = true;
            }
        }
    }

    internal abstract class SystemColorSkin : ComposedSkin, ISystemColorSlave {
        public virtual void SystemColorsChanged() {
            // Only parts already in skinParts are told, and provider parts join the list only
            // after AddSelf or RemoveSelf has run.
            foreach (var part in skinParts) {
                var pColorSlave = part as ISystemColorSlave;
                if (pColorSlave != null)
                    pColorSlave.SystemColorsChanged();
            }
        }
    }
}
