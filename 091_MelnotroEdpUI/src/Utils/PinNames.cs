using System.Collections.Generic;

namespace Melnotro.Edp.UI.Utils
{
    /// <summary>
    /// Converts pin name strings in a delimited format to a sequence of pin names.
    /// </summary>
    /// <remarks>Example of pin names strings:
    /// <list type="bullet">
    /// <item>S</item>
    /// <item>S1,S2</item>
    /// <item>IN2B, VDD, OUT+, IN+, IN2A, L,
    /// PAD, AMPL2-, S1, S2, IN-, AMPL2+</item>
    /// </list>
    /// </remarks>
    public static class PinNames
    {
        /// <summary>
        /// Parses the given string into a sequence of pin names.
        /// Removes insignificant whitespaces.
        /// </summary>
        /// <param name="pinNames">String containing pin names.</param>
        /// <returns>A sequence of pin names that can be used for various purposes, e.g. feeded to 
        /// ComboBox lists.
        /// </returns>
        public static IEnumerable<string> Parse(string pinNames)
        {
            // A fresh DelimitedText is made per call, so no parser state is shared between
            // callers.
            var delimitedText = new DelimitedText();
            return delimitedText.Parse(pinNames);
        }

        /// <summary>
        /// Produces a sequence of comma separated string from pin names.
        /// </summary>
        /// <param name="pinNames">The pin names to produce string from.</param>
        /// <returns>Comma separated sequence of pin names.</returns>
        public static string ToString(IEnumerable<string> pinNames)
        {
            // Formatting goes through the same DelimitedText type as parsing, so a string produced
            // here parses back into the same sequence of names.
            var delimitedText = new DelimitedText();
            return delimitedText.ToString(pinNames);
        }
    }
}
