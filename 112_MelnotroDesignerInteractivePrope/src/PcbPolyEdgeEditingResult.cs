/*
 * Carries the outcome of editing one polygon edge: the Operation fixed at construction, plus a
 * settable index, X and Y as SmartNumericValue, an optional angle and the source object.
 */
using System;

using Melnotro.Designer.InteractiveProperties.Contracts.Common;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbPolyEdgeEditingResult
    {
        public PcbPolyEdgeEditingResult(Operation operation)
        {
            Operation = operation;
        }

        public Operation Operation { get; }
        public int Index { get; set; }
        public SmartNumericValue<int> X { get; set; }
        public SmartNumericValue<int> Y { get; set; }
        public double? Angle { get; set; }
        public object SourceObject { get; set; }
    }
}
