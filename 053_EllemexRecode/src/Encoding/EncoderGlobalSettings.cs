/*
 * Keeps one lazily created settings object holding the hardware acceleration modes from
 * TranscodeHelper and a default mode picked from them.
 */
using System.Collections.Generic;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Helper;
using System.Linq;
namespace Ellemex.Recode.Encoding
{
    internal sealed class EncoderGlobalSettings
    {
        static EncoderGlobalSettings instance;

        EncoderGlobalSettings()
        {
            SupportedHWA = TranscodeHelper.CreateAccelerationEnumerator();
            // The default is the first reported mode, or None when the helper reports no modes.
            DefaultHwaMode = SupportedHWA.Count() > 0 ? SupportedHWA.First(): HardwareAccelerationMode.None;
        }

        public IEnumerable<HardwareAccelerationMode> SupportedHWA { get; private set; }
        public HardwareAccelerationMode DefaultHwaMode { get; private set; }

        public static EncoderGlobalSettings GetInstance()
        {
            // Built on the first call; later calls return that same object.
            if (instance == null)
            {
                instance = new EncoderGlobalSettings();
            }

            return instance;
        }
    }
}
