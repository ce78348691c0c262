/*
 * Splits overall disc-rip progress into fractional shares for import, shrink, burn and ISO
 * writing, chosen by target type so that each preset sums to 1.0. Changing Import rescales the
 * other three shares in proportion, so their total stays 1.0 minus Import.
 */
using Ellemex.Recode.CommonContracts.Encoding;

namespace Ellemex.Recode.Helper
{
    class DiscRippingProgressSplitter
    {
        private double _import;
        public double Import
        {
            get { return _import; }
            set 
            {
                double oldSum = 1.0 - _import;
                double newSum = 1.0 - value;
                // Example: from the BurnToDisc preset, setting Import to 0.5 gives oldSum 0.7 and
                // newSum 0.5, so Shrink and Burn each go from 0.35 to 0.25. With Import at 1.0,
                // oldSum is 0 and the rescale is skipped.
                if (oldSum > 0)
                {
                    Shrink = Shrink / oldSum * newSum;
                    Burn = Burn / oldSum * newSum;
                    WriteISO = WriteISO / oldSum * newSum;                    
                }
                _import = value;   
            }
        }
        public double Shrink { get; private set; }
        public double Burn { get; private set; }
        public double WriteISO { get; private set; }

        public DiscRippingProgressSplitter(TargetType target)
        {            
            switch (target)
            {
                case TargetType.BurnToDisc:
                    // Import is set before the other shares, so its rescale runs on zeros and has
                    // no effect; a target not listed here leaves every share at 0.
                    Import = 0.3;
                    Shrink = 0.35;
                    Burn = 0.35;
                    WriteISO = 0;
                    break;
                case TargetType.SaveToHDD:
                    Import = 0.3;
                    Shrink = 0.7;
                    Burn = 0;
                    WriteISO = 0;
                    break;
                case TargetType.SaveToIso:
                    Import = 0.3;
                    Shrink = 0.5;
                    Burn = 0;
                    WriteISO = 0.2;
                    break;
            }
        }
    }
}
