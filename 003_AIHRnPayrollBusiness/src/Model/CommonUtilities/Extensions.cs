/*
 * Extension helpers turn screen text into numbers and dates with TryParse, so bad or null input
 * yields the type's default instead of an exception. A further helper spells out the gap between
 * two dates in years, months and days.
 */
using System;

namespace AI_HrnPayrollModel.CommonUtilities
{
    /// <summary>
    /// Conversions of screen text; text that does not parse gives 0 (or DateTime.MinValue).
    /// </summary>
    public static class Extensions
    {
        public static int ConvertToInt(this string value)
        {
            int result;
            // TryParse sets result to 0 whenever parsing fails, including for null, so "abc" and
            // "" both give 0; parsing follows the current culture.
            int.TryParse(value, out result);
            return result;
        }

        public static long ConvertToLong(this string value)
        {
            long result;
            long.TryParse(value, out result);
            return result;
        }

        public static double ConvertToDouble(this string value)
        {
            double result;
            double.TryParse(value, out result);
            return result;
        }

        public static decimal ConvertToDecimal(this string value)
        {
            decimal result;
            decimal.TryParse(value, out result);
            return result;
        }

        public static DateTime ConvertToDateTime(this string value)
        {
            DateTime result;
            DateTime.TryParse(value, out result);
            return result;
        }

        public static DateTime ConvertToDateTime(this DateTime? value)
        {
            return value.GetValueOrDefault();
        }

        public static DateTime ConvertToDateTime(this DateTime value)
        {
            return value;
        }

        /// <summary>
        /// The time between two dates as text, e.g. "1 Year(s) 2 Month(s) 3 Day(s)"; empty when
        /// either date does not parse.
        /// </summary>
        public static string DateDifferance(string fromDate, string toDate)
        {
            DateTime from, to;
            if (!DateTime.TryParse(fromDate, out from) || !DateTime.TryParse(toDate, out to))
                return string.Empty;
            int months = (to.Year - from.Year) * 12 + to.Month - from.Month;
            // Example: 2020-01-31 to 2020-03-01 gives months 2, cut to 1 because day 1 is before
            // day 31; Jan 31 plus one month clamps to Feb 29, so days is 1.
            if (to.Day < from.Day)
                months--;
            int days = (to - from.AddMonths(months)).Days;
            return (months / 12) + " Year(s) " + (months % 12) + " Month(s) " + days + " Day(s)";
        }
    }
}
