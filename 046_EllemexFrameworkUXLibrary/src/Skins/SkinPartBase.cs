/*
 * Base for a named skin part that contributes one ResourceDictionary. Add builds a new dictionary
 * with CreateMyDictionary and merges it into the target. Remove deletes the first merged
 * dictionary that IsMyResourceDictionary recognizes as this part's.
 */
using System.Windows;

namespace Ellemex.Framework.UXLibrary.Skins {
    public abstract class SkinPartBase : ISkinPart {
        protected SkinPartBase(string name) {
            Name = name;
        }

        public string Name { get; protected set; }

        public override string ToString() {
            return Name;
        }

        protected abstract ResourceDictionary CreateMyDictionary();

        /// <summary>
        /// The default match is by name: any SkinResourceDictionary whose AddOn has the same Name
        /// counts, even one made by another part object.
        /// </summary>
        protected virtual bool IsMyResourceDictionary(ResourceDictionary rd) {
            var result = false;
            var skinRd = rd as SkinResourceDictionary;
            if (skinRd != null) {
                var skin = skinRd.AddOn;
                if (skin != null && skin.Name == Name)
                    result = true;
            }
            return result;
        }

        public void Add(ResourceDictionary rd) {
            var container = rd.MergedDictionaries;
            var newResourceDictionary = CreateMyDictionary();
            container.Add(newResourceDictionary);
        }

        public void Remove(ResourceDictionary rd) {
            var container = rd.MergedDictionaries;
            // Stops after the first match, so the collection is not enumerated again after it
            // changes. Each Add therefore needs its own Remove.
            foreach (var resourceDictionary in container)
                if (IsMyResourceDictionary(resourceDictionary)) {
                    container.Remove(resourceDictionary);
                    break;
                }
        }
    }
}
