/*
 * Post-processes a value typed for a property, using the previous value passed as the parameter to
 * resolve placeholders. Input with a "{from=to}" brace pattern rewrites the old value's text and
 * evaluates it. In input containing "!", one of three regex rules may splice the old value's text
 * in place of "!". Otherwise, when expression computing is on, "!" is replaced by the old value's
 * numeric tail and the result is evaluated. Evaluation goes through MathStringEvaluator, and when
 * it yields no result the unevaluated string is returned. With computing off, input outside the
 * brace and splice cases comes back as given.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters
{
    public class SpecialSymbolConverter : IPostprocessValueConverter
    {
        #region static fields

        /// <summary>
        /// Stripped by IsMathExpression before its digits-only test; "!" is among them, so the
        /// placeholder itself never makes a string non-numeric.
        /// </summary>
        private static readonly string[] skipSymbols = { "(", ")", "!", " ", "." };

        /// <summary>
        /// An operator directly followed by "!", as in "2*!".
        /// </summary>
        private static readonly Regex prefixExpressionRegexp = new Regex(@"[\+\/\*\-]!");
        
        /// <summary>
        /// "!" directly followed by an operator, as in "!*2".
        /// </summary>
        private static readonly Regex suffixExpressionRegexp = new Regex(@"![\+\/\*\-]");

        /// <summary>
        /// "!" between two operators, such as "+!-"; this set includes a backslash but not "*".
        /// </summary>
        private static readonly Regex suffixAndPrefixExpressionRegexp = new Regex(@"[\+\-\/\\][\!][\+\-\/\\]");

        /// <summary>
        /// Matches "{from=to}" or "{from=}"; inside the classes "+" is a literal, so each side may
        /// hold word characters, plus signs and whitespace.
        /// </summary>
        private static readonly Regex regex = new Regex(@"{[\w+\s+]+=[\w+\s+]+}|{[\w+\s+]+=}", RegexOptions.IgnoreCase);

        #endregion
        
        #region static properties

        /// <summary>
        /// Shared instance that evaluates only on the brace-substitution path.
        /// </summary>
        public static readonly SpecialSymbolConverter Default = new SpecialSymbolConverter();

        /// <summary>
        /// Shared instance that also validates "!" input, throwing on invalid forms, and evaluates
        /// expressions.
        /// </summary>
        public static readonly SpecialSymbolConverter WithComputeExpression = new SpecialSymbolConverter(true);

        #endregion

        #region constant fields
        private const string OldValueSpecialSymbol = "!";

        #endregion

        #region constructors

        /// <summary>
        /// "new SpecialSymbolConverter()" binds here rather than to the overload with the optional
        /// argument; both give the non-computing mode.
        /// </summary>
        public SpecialSymbolConverter()
        {
            this.computeExpression = false;            
        }

        public SpecialSymbolConverter(bool computeExpression = false)
        {
            this.computeExpression = computeExpression;
        }

        #endregion
        
        #region private fields

        /// <summary>
        /// Gates validation and evaluation; brace substitutions are evaluated whatever its value.
        /// </summary>
        private readonly bool computeExpression;
        
        #endregion
        
        #region public methods

        /// <summary>
        /// Returns value unchanged when either argument is null. Otherwise the result is a string
        /// whenever a substitution or evaluation path runs, and the original object when none
        /// applies.
        /// </summary>
        public object Convert(object value, object parameter)
        {
            if (value != null && parameter != null)
            {
                var newValue = value.ToString();
                // Brace substitution is checked first, so input like "{a=b}!" never reaches the
                // placeholder rules.
                if (regex.IsMatch(newValue))
                {
                    return TryComputeReplaceExpression(parameter, newValue); 
                }
                
                if (newValue.Contains(OldValueSpecialSymbol))
                {
                    var oldValue = parameter.ToString();
                    
                    // Holds the last index of newValue, against which the regex branches compare
                    // match positions.
                    var newValueLengthMinusTwo = newValue.Length - 1;
                    
                    // Check suffix and prefix expressions: e.g !/2+...  1/2 = 0.5, so it does nothing.
                    if (suffixAndPrefixExpressionRegexp.IsMatch(newValue))
                    {
                        var index = suffixAndPrefixExpressionRegexp.Match(newValue).Index;
                        // Splicing happens only when the string is not a pure math expression. A
                        // match at index 0 also needs at least one character after its three. Each
                        // whole match, both operators included, is replaced by the old value's
                        // text.
                        if (index != 0 && !IsMathExpression(newValue))
                        {
                            return suffixAndPrefixExpressionRegexp.Replace(newValue, oldValue);
                        } else if (index + 3 <= newValueLengthMinusTwo && !IsMathExpression(newValue))
                        { 
                            return suffixAndPrefixExpressionRegexp.Replace(newValue, oldValue);
                        }
                    }

                    // e.g. !/2+ 
                    if (prefixExpressionRegexp.IsMatch(newValue)) 
                    {
                        var index = prefixExpressionRegexp.Match(newValue).Index;
                        // A prefix match at index 0 is left to later rules; the replacement drops
                        // the operator together with "!".
                        if (index != 0 && !IsMathExpression(newValue))
                        { 
                            return prefixExpressionRegexp.Replace(newValue, oldValue);
                        }
                    } 

                    // e.g /2+!
                    if (suffixExpressionRegexp.IsMatch(newValue) 
                        && suffixExpressionRegexp.Match(newValue).Index + 2 <= newValueLengthMinusTwo
                        && !IsMathExpression(newValue)
                        ) 
                    {
                         // Reached only when at least one character follows the operator, because
                         // match index + 2 must not exceed the last index; "!*" alone is skipped.
                         return suffixExpressionRegexp.Replace(newValue, oldValue); 
                    } 

                    // Exception Validation.
                    // Check replacment, 1/2*!*1/2 and !*!*1/2 is valid value.. 
                    // But ! + !*10 is not valid
                    if (!string.IsNullOrEmpty(newValue) && computeExpression)
                    {
                        var chars = newValue.ToCharArray();
                        var specialSymbolChar = OldValueSpecialSymbol[0];
                      

                        // Throws when the string is not a pure math expression, or when it
                        // consists only of two or more "!" characters. A single "!" passes and
                        // evaluates to the old value's number.
                        if (!IsMathExpression(newValue)
                            || (chars.Length > 1 && chars.All(x => x == specialSymbolChar))
                            )
                        {
                            throw new Exception("Invalid expression " + newValue);
                        }
                    }

                    // In non-computing mode, "!" input is altered only by the splice rules above.
                    if (!computeExpression)
                    {
                        return value;
                    }
                    
                    // calculation
                    return TryComputeStringExpression(oldValue, newValue);
                }

                if (!computeExpression)
                {
                    return value;
                }
                
                // Plain input with neither "!" nor braces; an expression the evaluator rejects
                // comes back as the typed string.
                return ComputeExpression(newValue);
            }
            return value;
        }

        /// <summary>
        /// Removes function names with their "(", the skip symbols, registered operations and
        /// measurement keys from the lowercased text. It returns true only if nothing but digits
        /// remains, and an empty remainder also counts as true.
        /// </summary>
        private bool IsMathExpression(string strValue)
        {
            var newValue = strValue.ToLower();

            foreach (var key in Implementation.Helpers.MathStringEvaluator.RegistredFunctions)
            {
                newValue = newValue.Replace(key + "(", string.Empty);
            }

            foreach (var skipSymbol in skipSymbols)
            {
                newValue = newValue.Replace(skipSymbol, string.Empty);
            }

            foreach (var key in Implementation.Helpers.MathStringEvaluator.RegistredOperations)
            {
                newValue = newValue.Replace(key, string.Empty);
            }

            foreach (var key in Implementation.Helpers.MathStringEvaluator.MeasurementKeys)
            {
                newValue = newValue.Replace(key, string.Empty);
            }

            // \D+ finds any leftover non-digit, such as a comma or an unknown letter.
            Regex byDecimal = new Regex(@"\D+");
            if (byDecimal.IsMatch(newValue))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each "{from=to}" match rewrites the old value, with from used as a case-insensitive
        /// regex pattern and to as its replacement. For example, "{mm=}" with old value "10mm"
        /// gives "10", which is then evaluated.
        /// </summary>
        private object TryComputeReplaceExpression(object parameter, string newValue)
        {
            var temp = parameter.ToString();
            var matches = regex.Matches(newValue);

            foreach (var match in matches)
            {
                // The brace regex always includes an "=", so split[1] exists; an empty "to"
                // deletes every match of "from".
                string[] split = match.ToString().Split('=');
                string equalFrom = split[0].Replace("{", string.Empty);
                string equalTo = split[1].Replace("}", string.Empty);
                temp = Regex.Replace(temp, equalFrom, equalTo, RegexOptions.IgnoreCase);
            }

            return ComputeExpression(temp);
        }

        /// <summary>
        /// Substitutes the old value's numeric tail for every "!" and evaluates the result; for
        /// example, old "-3" and new "!*2" yields "(0-3)*2" before evaluation.
        /// </summary>
        private object TryComputeStringExpression(string oldValue, string newValue)
        {
            var strDigit = GetDigitFromStr(oldValue);
            
            // If expression contains minus symbol on start ex. -1mm. (minus symbol by default don't parse).
            if (oldValue.IndexOf("-", StringComparison.InvariantCulture) == 0)
            {
                // GetDigitFromStr does not capture a leading minus, so the number is wrapped as
                // "(0-n)". Any "-" already at the start of strDigit is dropped first to avoid a
                // double sign.
                strDigit = "(0-" + (strDigit.IndexOf("-", StringComparison.InvariantCulture) == 0 ? strDigit.Substring(1) : strDigit) + ")";
            }

            var wordExpOldValue = new Regex(@"\w+" + OldValueSpecialSymbol);
            // Word characters glued before "!" are removed, so "x!*2" becomes "!*2" before
            // substitution.
            var temp = wordExpOldValue.Replace(newValue, OldValueSpecialSymbol);
            
            temp = temp.Replace(OldValueSpecialSymbol, strDigit);
            
            return ComputeExpression(temp) ?? newValue;
        }

        /// <summary>
        /// Walks back from the end collecting digits, "." and ",", then reverses them and turns
        /// commas into dots, so "12,5" gives "12.5". If the last character is not numeric, the
        /// whole input is returned unchanged.
        /// </summary>
        private string GetDigitFromStr(string expression)
        {
            var strDigit = string.Empty;
            for (var i = expression.Length - 1; i >= 0; i--)
            {
                var check = expression.Substring(i, 1)[0];
                if (!char.IsDigit(check) && check != '.' && check != ',')
                {
                    break;
                }

                strDigit += check;
            }

            if (!string.IsNullOrEmpty(strDigit))
            {
                var chars = strDigit.ToCharArray();
                Array.Reverse(chars);
                var result = new string(chars);

                // need replace: "2.54mm" and  "2,54mm" as "2.54"
                return result.Replace(",", ".");
            }

            return expression;
        }
        
        /// <summary>
        /// Formats a numeric result with the invariant culture, so the decimal separator is always
        /// "."; when the evaluator yields null, the input string is returned.
        /// </summary>
        private string ComputeExpression(string strValue)
        {
            var res = Implementation.Helpers.MathStringEvaluator.Evaluate(strValue);
            return res == null ? strValue : res.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        
        #endregion
    }
}
