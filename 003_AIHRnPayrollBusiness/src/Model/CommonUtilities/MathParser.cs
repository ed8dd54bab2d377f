/*
 * Recursive-descent evaluator for formula text. Parse resets the shared text and position, then
 * ParseSum handles + and -, ParseProduct handles * and /, and ParseFactor handles signs,
 * parentheses and numbers. So * and / bind tighter than + and -, and each level is
 * left-associative. Take and SkipSpaces advance position, the only state shared between the calls.
 */
using System;
using System.Globalization;

namespace AI_HrnPayrollModel.CommonUtilities
{
    /// <summary>
    /// Evaluates the arithmetic of allowance and deduction formulas: numbers, + - * /, unary
    /// minus and parentheses. An expression it cannot read throws a FormatException.
    /// </summary>
    public class MathParser
    {
        /// <summary>
        /// Shared cursor state, so one instance must not parse two expressions at once.
        /// </summary>
        private string text;
        private int position;

        /// <param name="expression">The formula, e.g. "10000*0.4+(200-50)".</param>
        /// <param name="isDecimal">Always true at the callers; the result is a double.</param>
        public double Parse(string expression, bool isDecimal)
        {
            text = expression ?? string.Empty;
            position = 0;
            double value = ParseSum();
            SkipSpaces();
            // Leftover text is rejected rather than ignored, as in "1e5", where the e stops the
            // number.
            if (position < text.Length)
                throw new FormatException("Unexpected '" + text[position] + "' in expression: " + text);
            return value;
        }

        private double ParseSum()
        {
            double value = ParseProduct();
            while (true)
            {
                SkipSpaces();
                if (Take('+')) value += ParseProduct();
                else if (Take('-')) value -= ParseProduct();
                else return value;
            }
        }

        private double ParseProduct()
        {
            double value = ParseFactor();
            while (true)
            {
                SkipSpaces();
                // Example: "8/2/2" runs left to right as (8/2)/2 = 2; dividing by zero gives
                // infinity, not an exception.
                if (Take('*')) value *= ParseFactor();
                else if (Take('/')) value /= ParseFactor();
                else return value;
            }
        }

        private double ParseFactor()
        {
            SkipSpaces();
            // A sign is read before its factor, so "-2*3" is (-2)*3 and "2--3" is 5.
            if (Take('-')) return -ParseFactor();
            if (Take('+')) return ParseFactor();
            if (Take('('))
            {
                double value = ParseSum();
                SkipSpaces();
                if (!Take(')'))
                    throw new FormatException("Missing ')' in expression: " + text);
                return value;
            }
            int start = position;
            while (position < text.Length && (char.IsDigit(text[position]) || text[position] == '.'))
                position++;
            double number;
            // Only digits and dots are taken and parsed with the invariant culture, so "." alone
            // or "1.2.3" throws, and a comma is never a decimal separator.
            if (position == start || !double.TryParse(text.Substring(start, position - start), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number))
                throw new FormatException("Number expected at position " + start + " in expression: " + text);
            return number;
        }

        private bool Take(char c)
        {
            if (position < text.Length && text[position] == c)
            {
                position++;
                return true;
            }
            return false;
        }

        private void SkipSpaces()
        {
            while (position < text.Length && char.IsWhiteSpace(text[position]))
                position++;
        }
    }
}
