/*
 * Implements the named functions a formula may call, looked up case-insensitively, so "copy" and
 * "COPY" reach the same entry. Each takes its arguments as strings and returns a string: text
 * results are wrapped in apostrophes, and numbers are written with the invariant culture.
 * InvokeFunction indexes the table directly, so an unknown name throws KeyNotFoundException and
 * callers need to test IsSupportedFunction first. A wrong argument count or type throws
 * ArgumentException.
 */
using System;
using System.Collections.Generic;

namespace Melnotro.Sch.Base.Utils.FormulaEvaluator
{
    public static class Functions
    {
        public static bool IsSupportedFunction(string name) => FunctionsImplementation.ContainsKey(name);

        public static string InvokeFunction(string name, string[] parameters) => FunctionsImplementation[name].Invoke(parameters);

        private static readonly Random RandomGenerator = new Random();

        private static readonly Dictionary<string, Func<string[], string>> FunctionsImplementation = new Dictionary<string, Func<string[], string>>(StringComparer.OrdinalIgnoreCase)
        {
            { "Copy",
              parameters =>
              {
                  if (parameters.Length != 3)
                  {
                      throw new ArgumentException("Function 'Copy' requires 3 parameters");
                  }

                  var str = parameters[0];
                  // Start is 1-based and clamped to at least 1, and count to the characters left:
                  // Copy(abcdef, 3, 2) gives start 2 and count min(2, 4) = 2, and returns 'cd'. A
                  // start past the end makes count negative and Substring throws
                  // ArgumentOutOfRangeException; a non-integer makes int.Parse throw
                  // FormatException.
                  var start = Math.Max(int.Parse(parameters[1]), 1) - 1;
                  var count = Math.Min(int.Parse(parameters[2]), str.Length - start);
                  return "'" + str.Substring(start, count) + "'";
              }
            },
            {
              "Length",
              parameters =>
              {
                  if (parameters.Length != 1)
                  {
                      throw new ArgumentException("Function 'Length' requires 1 parameters");
                  }

                  var str = parameters[0];
                  return str.Length.ToString();
              }
            },
            {
              "Pos",
              parameters =>
              {
                if (parameters.Length != 2)
                {
                    throw new ArgumentException("Function 'Pos' requires 2 parameters");
                }

                // Returns the 1-based position of the first parameter in the second, or 0 when
                // absent: Pos(c, abc) returns 3, and an empty first parameter returns 1.
                return (parameters[1].IndexOf(parameters[0], StringComparison.Ordinal) + 1).ToString();
              }
            },
            {
              "Succ",
              parameters =>
              {
                if (parameters.Length != 1)
                {
                    throw new ArgumentException("Function 'Succ' requires 1 parameter");
                }

                // Numbers are tried first, so a single digit such as 7 gives 8, while a single
                // other character steps its code: a gives 'b'.
                if (InvariantCultureUtils.TryParseDouble(parameters[0], out double value))
                {
                    return InvariantCultureUtils.ToInvariantString(value + 1);
                }

                if (parameters[0].Length == 1)
                {
                    char c = parameters[0][0];
                    return $"'{(char)(c + 1)}'";
                }

                throw new ArgumentException("Function 'Succ' requires parameter of type int or char");
              }
            },
            {
              "Pred",
              parameters =>
              {
                if (parameters.Length != 1)
                {
                    throw new ArgumentException("Function 'Pred' requires 1 parameter");
                }

                // Mirror of Succ: 2.5 gives 1.5, and b gives 'a'.
                if (InvariantCultureUtils.TryParseDouble(parameters[0], out double value))
                {
                    return InvariantCultureUtils.ToInvariantString(value - 1);
                }

                if (parameters[0].Length == 1)
                {
                    char c = parameters[0][0];
                    return $"'{(char)(c - 1)}'";
                }

                throw new ArgumentException("Function 'Pred' requires parameter of type int or char");
              }
            },
            {
              "Random",
              parameters =>
              {
                // One positive integer n yields an integer from 0 to n-1; any other argument list,
                // including none or 0, yields a double from 0 up to but not including 1.
                if ((parameters.Length == 1) && int.TryParse(parameters[0], out int range) && (range > 0))
                {
                    return RandomGenerator.Next(range).ToString();
                }

                return InvariantCultureUtils.ToInvariantString(RandomGenerator.NextDouble());
              }
            },
            {
              "Round",
              parameters =>
              {
                if (parameters.Length != 1)
                {
                    throw new ArgumentException("Function 'Round' requires 1 parameter");
                }

                if (InvariantCultureUtils.TryParseDouble(parameters[0], out double value))
                {
                    // Midpoints go away from zero: 2.5 gives 3 and -2.5 gives -3, unlike
                    // Math.Round's default banker's rounding.
                    return InvariantCultureUtils.ToInvariantString(Math.Round(value, MidpointRounding.AwayFromZero));
                }

                throw new ArgumentException("Function 'Round' requires parameter of type double");
              }
            },
            {
              "Abs",
              parameters =>
              {
                if (parameters.Length != 1)
                {
                    throw new ArgumentException("Function 'Abs' requires 1 parameter");
                }

                if (InvariantCultureUtils.TryParseDouble(parameters[0], out double value))
                {
                    return InvariantCultureUtils.ToInvariantString(Math.Abs(value));
                }

                throw new ArgumentException("Function 'Abs' requires parameter of type double");
              }
            },
        };
    }
}
