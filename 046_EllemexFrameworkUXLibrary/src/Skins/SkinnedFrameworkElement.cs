/*
 * Reads and sets the skin applied locally to one FrameworkElement through a
 * SkinnedResourceDictionary in its resources. The element's Resources dictionary is captured at
 * construction and searched for such a dictionary. GetOwnSkin reports only a local skin, while
 * ActivateSkin creates the local dictionary on first use and removes the merged global
 * Skinning.CurrentResources. Both paths lock on this instance, and the nested lock in
 * GetCurrentSkinAndSkinnedRd is allowed because Monitor locks are reentrant.
 */
using System;
using System.Windows;

namespace Ellemex.Framework.UXLibrary.Skins
{
    using System.Diagnostics;
    using Toolkit;
    using Ellemex.Framework.UXLibrary.Helper;

    internal class SkinnedFrameworkElement
    {
        internal SkinnedFrameworkElement(FrameworkElement fe)
        {
            this.frameworkElement = fe;
            rootResources = fe.Resources;
        }

        /// <summary>
        /// Gets the skin held by the element's own resources.
        /// If there is none, or only the global resources hold it, a NullSkin is returned.
        /// </summary>
        internal ISkinInfo GetOwnSkin()
        {
            ISkinInfo skin = NullSkin;
            Logger.Debug(this);
            if (this.frameworkElement != null && this.frameworkElement.Resources != null)
            {
                SkinnedResourceDictionary srd;
                skin = GetCurrentSkinAndSkinnedRd(out srd);
                // A skinned dictionary that is the global one does not count as the element's own
                // skin.
                if (srd == null || srd.Equals(Skinning.CurrentResources))
                    skin = NullSkin;
            }

            return skin;
        }

        internal void ActivateSkin(ISkinInfo newSkin)
        {
            ISkinInfo currentSkinInfo;
            SkinnedResourceDictionary srd;

            lock (this)
            {
                currentSkinInfo = GetCurrentSkinAndSkinnedRd(out srd);
                if (srd == null)
                {
                    // A null skin with no local dictionary leaves the resources untouched.
                    if (newSkin == null)
                        return;

                    // If no SkinnedResourcedictionary is in rootResources
                    // we create one and insert it and remove the existing
                    // Skinning.CurrentResources
                    this.RemoveGlobalDictionary();
                    srd = new SkinnedResourceDictionary("uxlibFWElementResources", newSkin);
                    ResourcesHelper.InsertAsMergedDictionaryZero(this.rootResources, srd);
                }

                // This is also reached for a freshly created dictionary, whose current skin was
                // reported as NullSkin.
                if (newSkin != null && !newSkin.Equals(currentSkinInfo))
                    srd.Skin = newSkin;
            }
        }

        public override string ToString()
        {
            string rng = rootResources.ToString();
            return rng;
        }

        private void RemoveGlobalDictionary()
        {
            foreach (var mergedDictionary in this.frameworkElement.Resources.MergedDictionaries)
            {
                if (Skinning.CurrentResources.Equals(mergedDictionary))
                {
                    this.frameworkElement.Resources.MergedDictionaries.Remove(mergedDictionary);
                    // Stops after the first match, because removing from MergedDictionaries while
                    // the foreach continues would throw InvalidOperationException.
                    break;
                }
            }
        }

        private ISkinInfo GetCurrentSkinAndSkinnedRd(out SkinnedResourceDictionary srd)
        {
            ISkinInfo skin = NullSkin;
            srd = null;

            Logger.Debug(this);
            lock (this)
            {
                // The root dictionary itself wins. Otherwise the merged dictionaries are scanned
                // from last to first, matching WPF, where later merged dictionaries take
                // precedence in lookup. If none is found, srd stays null and the skin stays
                // NullSkin.
                srd = rootResources as SkinnedResourceDictionary;
                if ( srd == null )
                {
                    for ( int i = rootResources.MergedDictionaries.Count - 1; i >= 0; i-- )
                    {
                        var testsrd = rootResources.MergedDictionaries[i] as SkinnedResourceDictionary;
                        if ( testsrd != null )
                        {
                            skin = testsrd.Skin;
                            srd = testsrd;
                            break;
                        }
                    }
                }
                else
                    skin = srd.Skin;
            }

            return skin;
        }

        private ResourceDictionary rootResources = null;
        private FrameworkElement frameworkElement = null;

        /// <summary>
        /// A shared placeholder returned whenever no local skin is found.
        /// </summary>
        internal static ISkinInfo NullSkin = new NullSkin();
    }
}
