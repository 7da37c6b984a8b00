// Stand-in for the host BOM engine's Melnotro.BOM.Schema.IBomDifference: one compared row.
using System;
using System.Collections.Generic;

namespace Melnotro.BOM.Schema
{
    public interface IBomDifference
    {
        IBomComponent Component { get; }

        BomCompareState State { get; }

        string Variant { get; }

        IEnumerable<Tuple<IBomParameter, IBomParameter>> DifferenceList { get; }
    }
}
