/*
 * Parses and computes typed expressions by recursive descent. Evaluate strips spaces, lowercases
 * the text and asks Parser for a sum. A sum is products joined by + or -, a product is factors
 * joined by * or /, and a factor is a signed factor, a bracketed sum, a function call or an
 * unsigned decimal number. A null at any level flows up through the lifted nullable operators and
 * ends the parse.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Melnotro.Designer.InteractiveProperties.DataModel.Implementation.Helpers
{
    /// <summary>
    /// Evaluates the arithmetic a user types into a numeric property: numbers, + - * /, brackets
    /// and the registered functions. Text it can't read as such an expression evaluates to null.
    /// </summary>
    public static class MathStringEvaluator
    {
        /// <summary>
        /// Names are matched after Evaluate lowercases the text, so a key must be lowercase to be
        /// found at all.
        /// </summary>
        private static readonly Dictionary<string, Func<double, double>> functions = new Dictionary<string, Func<double, double>>
        {
            { "sqrt", Math.Sqrt },
            { "abs", Math.Abs },
        };

        public static IEnumerable<string> RegistredFunctions => functions.Keys;

        public static readonly string[] RegistredOperations = { "+", "-", "*", "/" };

        public static readonly string[] MeasurementKeys = { "mil", "mm", "cm", "in" };

        private static readonly Dictionary<string, string> additionalSymbols = new Dictionary<string, string>
        {
            { "\u00D7", "*" },
            { "\u00F7", "/" },
            { "\u2212", "-" },
        };

        /// <summary>
        /// Replaces the typographic multiplication, division and minus signs by the operators
        /// Evaluate reads.
        /// </summary>
        public static string ReplaceAdditionalSymbolsSymbols(this string value)
        {
            // Null or empty text is returned as it is, without an error.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            foreach (var symbol in additionalSymbols)
            {
                value = value.Replace(symbol.Key, symbol.Value);
            }

            return value;
        }

        public static double? Evaluate(string expression)
        {
            if (string.IsNullOrWhiteSpace(expression))
            {
                return null;
            }

            // Only the space character is removed: "1 2" reads as 12 and "SQRT (16)" as sqrt(16),
            // which gives 4. A tab stays in the text and makes it unreadable.
            var parser = new Parser(expression.Replace(" ", string.Empty).ToLowerInvariant());
            double? result = parser.ParseSum();
            // Text left over after a complete sum fails the whole input, and so does a result that
            // is not finite. "2)" stops at the bracket, "1/0" gives infinity and "sqrt(-1)" gives
            // NaN, so all three return null.
            if (result == null || !parser.AtEnd || double.IsNaN(result.Value) || double.IsInfinity(result.Value))
            {
                return null;
            }

            return result;
        }

        private class Parser
        {
            private readonly string text;
            private int position;

            public Parser(string text)
            {
                this.text = text;
            }

            public bool AtEnd => position == text.Length;

            private bool Take(char symbol)
            {
                if (position < text.Length && text[position] == symbol)
                {
                    position++;
                    return true;
                }

                return false;
            }

            public double? ParseSum()
            {
                double? left = ParseProduct();
                // The loop makes operators left-associative: "8-2-1" computes (8-2)-1 = 5. A null
                // right operand makes left null through the lifted + or -, which ends the loop, so
                // "2+" yields null.
                while (left != null)
                {
                    if (Take('+'))
                    {
                        left += ParseProduct();
                    }
                    else if (Take('-'))
                    {
                        left -= ParseProduct();
                    }
                    else
                    {
                        break;
                    }
                }

                return left;
            }

            private double? ParseProduct()
            {
                // Each operand of a sum is a whole product, so products bind tighter: "2+3*4"
                // reads 2, then 3*4 = 12, giving 14.
                double? left = ParseFactor();
                while (left != null)
                {
                    if (Take('*'))
                    {
                        left *= ParseFactor();
                    }
                    else if (Take('/'))
                    {
                        left /= ParseFactor();
                    }
                    else
                    {
                        break;
                    }
                }

                return left;
            }

            private double? ParseFactor()
            {
                // Unary signs recurse into the next factor, so they bind tighter than * and / and
                // can repeat: "--3" is 3 and "2*-3" is -6.
                if (Take('-'))
                {
                    return -ParseFactor();
                }

                if (Take('+'))
                {
                    return ParseFactor();
                }

                if (Take('('))
                {
                    return ParseBracketRest();
                }

                foreach (var function in functions)
                {
                    // The name must be followed by its opening bracket. "sqrt16" is not a call, so
                    // it falls to number parsing, which fails on the letter.
                    if (string.CompareOrdinal(text, position, function.Key + "(", 0, function.Key.Length + 1) == 0)
                    {
                        position += function.Key.Length + 1;
                        double? argument = ParseBracketRest();
                        return argument == null ? null : function.Value(argument.Value);
                    }
                }

                int start = position;
                while (position < text.Length && (char.IsDigit(text[position]) || text[position] == '.'))
                {
                    position++;
                }

                // An empty run (at a letter or an operator) fails, as does a run with two dots
                // such as "1.2.3", and both give null. A leading dot is accepted, so ".5" is 0.5;
                // a comma is not part of a number.
                if (double.TryParse(text.Substring(start, position - start), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out double number))
                {
                    return number;
                }

                return null;
            }

            private double? ParseBracketRest()
            {
                double? value = ParseSum();
                // A missing closing bracket fails the factor, so "(1+2" yields null even though
                // its sum is 3.
                return Take(')') ? value : null;
            }
        }
    }
}
