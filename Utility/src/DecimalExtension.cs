using System;

namespace Utility
{
    /// <summary>
    /// 小数位处理
    /// </summary>
    public static class DecimalExtension
    {
        /// <summary>
        /// To `digits` decimals (a whole number without digits): rounded half away from zero, or
        /// cut off when round is false.
        /// </summary>
        public static decimal Digit(this decimal value, int digits = 0, bool round = true)
        {
            if (round)
            {
                return Math.Round(value, digits, MidpointRounding.AwayFromZero);
            }
            decimal factor = (decimal)Math.Pow(10, digits);
            return Math.Truncate(value * factor) / factor;
        }

        /// <summary>
        /// Nullable form; null counts as 0.
        /// </summary>
        public static decimal Digit(this decimal? value, int digits = 0, bool round = true)
        {
            return (value ?? 0m).Digit(digits, round);
        }
    }
}
