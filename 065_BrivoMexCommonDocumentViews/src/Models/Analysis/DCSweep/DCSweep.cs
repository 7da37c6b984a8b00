/*
 * Holds the DC sweep's swept parameters, output expressions and the names that can be swept, in
 * get-only lists filled in place.
 */
using System.Collections.Generic;

namespace BrivoMex.Common.DocumentViews.Models.Analysis.DCSweep
{
    public class DCSweep
    {
        public bool ShowMeasTableChart { get; set; }
        public List<DCSweepParameter> Parameters { get; } = new List<DCSweepParameter>();
        public List<OutputExpression> OutputExpressions { get; } = new List<OutputExpression>();
        public List<string> AvailableParameters { get; } = new List<string>();
    }
}
