/*
 * Parses implementation text of "Name=Value" lines. The reserved names Kind and SubKind go into
 * their own properties, and every other pair becomes an indexed parameter in file order.
 */
using System;
using System.Collections.Generic;

namespace SimModel.DataModels.ImplementationFiles
{
    /// <summary>
    /// A stored simulation implementation: the model's kind and sub-kind and its parameter
    /// values, one "Name=Value" line each, with the lines "Kind=" and "SubKind=" for the kind.
    /// </summary>
    public class SimImplementationFile
    {
        private readonly List<ImplementationParameter> parameters = new List<ImplementationParameter>();

        public SimImplementationFile(string text)
        {
            // CR and LF both split lines and blank pieces are dropped, so CRLF, LF and CR text all
            // parse the same way. Null text gives empty Kind and SubKind and no parameters.
            foreach (var line in (text ?? string.Empty).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var index = line.IndexOf('=');
                // A line with no '=' (index -1) or one that starts with '=' (index 0, an empty
                // name) is skipped.
                if (index <= 0)
                {
                    continue;
                }
                var name = line.Substring(0, index).Trim();
                // Only the first '=' splits the line, so "Expr = a=b" gives the name "Expr" and
                // the value "a=b".
                var value = line.Substring(index + 1).Trim();
                // Names are matched ignoring case. A later Kind or SubKind line overwrites an
                // earlier one.
                if (string.Equals(name, "Kind", StringComparison.OrdinalIgnoreCase))
                {
                    Kind = value;
                }
                else if (string.Equals(name, "SubKind", StringComparison.OrdinalIgnoreCase))
                {
                    SubKind = value;
                }
                else
                {
                    // Duplicate names are all kept, in the order they appear.
                    parameters.Add(new ImplementationParameter(name, value));
                }
            }
        }


        /// <summary>
        /// Stays empty unless a Kind line is found.
        /// </summary>
        public string Kind { get; } = string.Empty;

        public string SubKind { get; } = string.Empty;

        public int ParameterCount => parameters.Count;

        /// <summary>
        /// Valid indexes run from 0 to ParameterCount - 1. Any other index throws
        /// ArgumentOutOfRangeException from the list.
        /// </summary>
        public ImplementationParameter GetParameterByIndex(int index)
        {
            return parameters[index];
        }
    }
}
