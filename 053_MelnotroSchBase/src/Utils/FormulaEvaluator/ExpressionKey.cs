/*
 * Keys a parameter by name and nesting level. Names match case-insensitively, and the hash
 * combines a case-insensitive name hash with the level, so equal keys always hash alike. Sorting
 * goes by level first and then by name, so in a SortedDictionary every level-0 parameter comes
 * before any level-1 one.
 */
using System;
using System.Diagnostics;

namespace Melnotro.Sch.Base.Utils.FormulaEvaluator
{
    [DebuggerDisplay("{Name} : {level}")]
    public struct ExpressionKey : IComparable<ExpressionKey>, IEquatable<ExpressionKey>
    {
        public string Name { get; }

        private readonly int level;

        public ExpressionKey(string name, int level)
        {
            Name = name;
            this.level = level;
        }

        public bool Equals(ExpressionKey other)
        {
            return level == other.level && string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object? obj)
        {
            return obj is ExpressionKey other && Equals(other);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Name) ^ level;
        }

        public int CompareTo(ExpressionKey other)
        {
            var levelComparisonResult = level.CompareTo(other.level);
            return levelComparisonResult != 0 ? levelComparisonResult : string.Compare(Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
