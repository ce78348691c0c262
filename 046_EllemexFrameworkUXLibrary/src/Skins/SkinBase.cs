using System.Collections.Generic;

namespace Ellemex.Framework.UXLibrary.Skins
{
    internal abstract class SkinBase
    {
        /// <summary>
        /// Static and never reset, so any second construction throws, even after the first instance
        /// is gone.
        /// </summary>
        protected static bool isCreated;

        protected SkinBase()
        {
            lock (this)
            {
                if (isCreated)
                    throw new SkinExceptionBase(
                        "It is not allowed to create SkinBase multiple times.");
                isCreated = true;

                // The machine is created only after the single-instance check passed.
                this.SkinningMachine = new SkinningMachine();
            }
        }

        /// <summary>
        /// Called when <see cref="System.Windows.SystemParameters.HighContrast"/> is changed
        /// to check if High-Contrast skin is required to change.
        /// </summary>
        /// <param name="isHiContrast">True when High-Contrast is enabled (no matter what color scheme).</param>
        internal void HiContrastChanged(bool isHiContrast)
        {
            this.SkinningMachine.HiContrastChanged(isHiContrast);
        }

        /// <summary>
        /// Notifies all skins which implement ISystemColorSlave that
        /// the system colors have changed.
        /// </summary>
        internal void SystemColorsChanged()
        {
            // The whole sequence runs under one lock: pre-select, then notify the slaves, then
            // restore. Two colour changes on this instance cannot interleave.
            lock (this)
            {
                //select dynamic Color scheme
                this.SkinningMachine.PreSystemColorChanged();

                // AvailableSkins must be set before this runs. Skins that do not implement
                // ISystemColorSlave are skipped.
                foreach (ISkinInfo skin in AvailableSkins)
                {
                    ISystemColorSlave colorSlave = skin as ISystemColorSlave;
                    if (colorSlave != null)
                    {
                        colorSlave.SystemColorsChanged();
                    }
                }

                // Restoring runs last, so the previous skin is reactivated with its refreshed
                // colours.
                this.SkinningMachine.SystemColorsChanged();
            }
        }

        /// <summary>
        /// May hold any mix of skins; only ISystemColorSlave entries receive colour notifications.
        /// </summary>
        internal IEnumerable<ISkinInfo> AvailableSkins { get; set; }

        /// <summary>
        /// Returns a SkinnedResourceDictionary which reads Resources
        /// depending on the currently selected skin.
        /// </summary>
        internal SkinnedResourceDictionary CurrentResources
            { get { return this.SkinningMachine.GetSkinnedResourceDictionary(); } }

        /// <summary>
        /// Default skin for general purpose. May be null in some OS configurations.
        /// </summary>
        internal ISkinInfo DefaultSkin { get; set; }

        /// <summary>
        /// Trivial skin for very basic system colors.
        /// Assumed to be always available depending system's framework version.
        /// </summary>
        internal ISkinInfo NullSkin { get; set; }

        internal SkinningMachine SkinningMachine { get; set; }
    }
}
