// Stand-in for the host BOM engine's Melnotro.BOM.Schema.BomDifference: holds what it is given.
using System;
using System.Collections.Generic;

namespace Melnotro.BOM.Schema
{
    public class BomDifference : IBomDifference
    {
        public BomDifference(IBomComponent component, BomCompareState state, string variant,
            IEnumerable<Tuple<IBomParameter, IBomParameter>> differenceList = null)
        {
            Component = component;
            State = state;
            Variant = variant;
            DifferenceList = differenceList ?? new Tuple<IBomParameter, IBomParameter>[0];
        }

        public IBomComponent Component { get; }

        public BomCompareState State { get; }

        public string Variant { get; }

        public IEnumerable<Tuple<IBomParameter, IBomParameter>> DifferenceList { get; }
    }
}
