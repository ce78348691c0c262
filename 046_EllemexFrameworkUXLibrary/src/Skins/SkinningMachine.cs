using System;

namespace Ellemex.Framework.UXLibrary.Skins
{
    /// <summary>
    /// Provides methods to manage the current skin and to access the
    /// SkinnedResourceDictionary to load resources of the current skin.
    /// </summary>
    internal class SkinningMachine
    {
        /// <summary>
        /// Reads SkinnedResourceDirectionary which returns resources depending on current skin.
        /// </summary>
        internal SkinnedResourceDictionary GetSkinnedResourceDictionary()
        {
            // Creation happens under the lock, so only one dictionary is ever built. If
            // construction fails, the field stays null, and a later call tries again after the
            // HardSkinException.
            lock (this)
            {
                //Provides delayed initialization because
                //the NullSkin has to be registered first.
                if (uxlibsResources == null)
                {
                    try
                    {
                        uxlibsResources = new SkinnedResourceDictionary(
                            "uxlibsGlobalResources",
                            Skinning.NullSkin);
                    }
                    catch (Exception e)
                    {
                        throw new HardSkinException("Unable to create SkinnedResourceDictionary", e);
                    }
                }
            }
            // Read outside the lock; once assigned, the field is never reassigned.
            return uxlibsResources;
        }

        /// <summary>
        /// Sets the current skin including resources and configuration.
        /// </summary>
        /// <param name="skin">Skin to be activated.</param>
        internal void ActivateSkin(ISkinInfo skin)
        {
            SkinnedResourceDictionary resourceDictionary;
            // Monitor locks are reentrant, so the nested lock in GetSkinnedResourceDictionary on
            // the same object does not block.
            lock (this)
            {
                resourceDictionary = GetSkinnedResourceDictionary();
                resourceDictionary.Skin = skin;
            }
        }

        /// <summary>
        /// Called when <see cref="System.Windows.SystemParameters.HighContrast"/> is changed
        /// to check if High-Contrast skin is required to change.
        /// </summary>
        /// <param name="isHiContrast">True when High-Contrast is enabled (no matter what color scheme).</param>
        internal void HiContrastChanged(bool isHiContrast)
        {
            // The skin changes only on a transition between high-contrast and normal. If no
            // high-contrast skin exists, the current skin stays, and the result of
            // ActivateHiContrastSkin is not used.
            ISkinInfo currentSkin;
            bool currentSkinIsHiContrast;

            lock (this)
            {
                currentSkin = CurrentSkin;
                // Requires a current skin; a null Skin throws here.
                currentSkinIsHiContrast = currentSkin.IsHighContrast;

                // high-contrast mode has been enabled
                if (isHiContrast)
                {
                    // is non-hicontrast, changed to hicontrast
                    if (!currentSkinIsHiContrast)
                    {
                        // activate hiContrast skin if available; the current skin is kept to be
                        // restored when high contrast ends
                        PreviousSkin = currentSkin;
                        ActivateHiContrastSkin();
                    }
                }
                // high-contrast mode has been disabled
                else
                {
                    // was hicontrast, changed to non-hicontrast
                    if (currentSkinIsHiContrast)
                    {
                        // PreviousSkin is the skin that was current when high contrast began.
                        ActivateSkin(PreviousSkin);
                    }
                }
            }
        }

        /// <summary>
        /// Pre-selects Skinning.DefaultSkin or, if that is not available,
        /// Skinning.NullSkin.
        /// </summary>
        internal void PreSystemColorChanged()
        {
            // backup skin, to be restored by SystemColorsChanged
            prevSkin = PreviousSkin;
            PreviousSkin = CurrentSkin;

            // generic pre-activation
            if (Skinning.DefaultSkin == null)
                ActivateSkin(Skinning.NullSkin);
            else
                ActivateSkin(Skinning.DefaultSkin);
        }

        /// <summary>
        /// Restores the previous skin after a system color change.
        /// </summary>
        internal void SystemColorsChanged()
        {
            //restore skin after system color change
            if (PreviousSkin != null)
                ActivateSkin(PreviousSkin);

            //restore stored skin for generic call.
            PreviousSkin = prevSkin;
        }

        /// <summary>
        /// Read by the high-contrast and system-colour handlers; written when high contrast
        /// begins, when system colours change and when they are restored.
        /// </summary>
        internal ISkinInfo PreviousSkin { get; private set; }

        /// <summary>
        /// Keeps PreviousSkin across the pair PreSystemColorChanged then SystemColorsChanged. The
        /// pair must run in that order, as SkinBase does under its lock.
        /// </summary>
        private ISkinInfo prevSkin;

        /// <summary>
        /// Private instance of the ResourceDictionary.
        /// </summary>
        private SkinnedResourceDictionary uxlibsResources;

        /// <summary>
        /// Tries to activate a High-Contrast enabled skin.
        /// </summary>
        /// <returns>True if skin is available and activated.</returns>
        protected bool ActivateHiContrastSkin()
        {
            // The first high-contrast skin in enumeration order wins. With none available, nothing
            // changes and false is returned.
            bool hiContrastSkinFound = false;
            foreach (ISkinInfo skin in Skinning.AvailableSkins)
            {
                if (skin.IsHighContrast)
                {
                    this.ActivateSkin(skin);
                    hiContrastSkinFound = true;
                    break;
                }
            }
            return hiContrastSkinFound;
        }

        /// <summary>
        /// Returns current skin.
        /// </summary>
        protected ISkinInfo CurrentSkin
        {
            // Each read goes through the lazy creator, so it may create the dictionary.
            get { return GetSkinnedResourceDictionary().Skin; }
        }
    }
}
