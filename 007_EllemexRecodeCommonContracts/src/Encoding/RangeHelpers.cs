using System;

namespace Ellemex.Recode.CommonContracts.Encoding
{
	/// <summary>
	/// suports range definition for a config option
	/// </summary>
	public class SupportedValueRange<T>
	{
		/// <summary>
		/// minimum value
		/// </summary>
		public T Min
		{
			get;
			private set;
		}

		/// <summary>
		/// maximum value
		/// </summary>
		public T Max
		{
			get;
			private set;
		}

		/// <summary>
		/// range step
		/// </summary>
		public T Step
		{
			get;
			private set;
		}

		/// <summary>
		/// constructor
		/// </summary>
        public SupportedValueRange(T min, T max, T step)
        {
            Min = min;
            Max = max;
            Step = step;
        }
	}

    /// <summary>
    /// extension methods for range controls usage
    /// </summary>
    public static class RangeHelpers
    {
        /// <summary>
        /// compare double number with small error related inaccuracy
        /// </summary>
        public static bool EqualsToDouble(this double source, double target)
        {
            //check with epsilon that is choosen from calculating the error of double type
            return Math.Abs(source - target) < 0.01;
        }

        /// <summary>
        /// The range is inclusive at both ends. A null range rejects every value, so it never means
        /// "unlimited".
        /// </summary>
        public static bool IsValueInRange(SupportedValueRange<int> range, int value)
        {
            if (range == null)
                return false;

            // Bounds are checked first, so a value outside Min..Max fails even when Step is zero.
            if (range.Min > value || range.Max < value)
                return false;

            // An all-zero range means no value is supported, not that every value is allowed.
            if (range.Min == 0 && range.Max == 0 && range.Step == 0)
                return false;

            // Step zero with nonzero bounds means any value between Min and Max is accepted.
            if (range.Step == 0)
                return true;

            // Edge values (e.g. Min = 8000, Max = 24000, Step = 2000)
            if (value == range.Min || value == range.Max)
                return true;

            // Values on the step grid from Min pass. With Min = 8000 and Step = 2000, 12000 passes
            // and 13000 fails.
            if ((value - range.Min) % range.Step == 0)
                return true;

            return false;
        }

        /// <summary>
        /// Same rules as the int overload, using long arithmetic.
        /// </summary>
        public static bool IsValueInRange(SupportedValueRange<long> range, long value)
        {
            if (range == null)
                return false;

            if (range.Min > value || range.Max < value)
                return false;

            // An all-zero range supports nothing.
            if (range.Min == 0 && range.Max == 0 && range.Step == 0)
                return false;

            if (range.Step == 0)
                return true;

            // Edge values (e.g. Min = 8, Max = 24, Step = 2)
            if (value == range.Min || value == range.Max)
                return true;

            // With Min = 8, Step = 2, 14 gives (14 - 8) % 2 = 0 and passes.
            if ((value - range.Min) % range.Step == 0)
                return true;

            return false;
        }

        /// <summary>
        /// Same rules as the integer overloads, but equality uses the 0.01 absolute tolerance of
        /// EqualsToDouble.
        /// </summary>
        public static bool IsValueInRange(SupportedValueRange<double> range, double value)
        {
            if (range == null)
                return false;

            if (range.Min > value || range.Max < value)
                return false;

            // Exact zero comparison is intended here, because an unset range is stored as literal
            // zeros.
            if (range.Min == 0.0 && range.Max == 0.0 && range.Step == 0.0)
                return false;

            //“step” with values less then 1.0 can’t be used for filtering
            if (range.Step == 0.0 || range.Step < 1.0)
                return true;

            // Edge values (e.g. Min = 8.00, Max = 24.00, Step = 2.12)
            if (EqualsToDouble(value,range.Min) || EqualsToDouble(value,range.Max))
                return true;

            // cause of the inaccuracy of double number type need to add rounding
            double remainder = (value - range.Min) % range.Step;
            // A remainder just below Step is also on the grid. With Min = 8.0 and Step = 2.5,
            // 12.99999 gives about 2.49999, which counts as a match.
            if (EqualsToDouble(remainder, 0.0) || EqualsToDouble(remainder, range.Step))
                return true;

            return false;
        }
    }
}
