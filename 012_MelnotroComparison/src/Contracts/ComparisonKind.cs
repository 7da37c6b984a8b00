/*
 * Bit flags choosing logical and/or physical comparison; All sets both.
 */
using System;

namespace Melnotro.Comparison.Contracts
{
    [Flags]
    public enum ComparisonKind
    {
        None = 0,
        Logical = 0x1,
        Physical = 0x2,
        All = Logical | Physical
    }
}
