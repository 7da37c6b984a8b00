/*
 * Holds the operating-point settings together with the transfer function and pole-zero options.
 * Reference nodes default to "0", the SPICE ground.
 */
using System.Collections.Generic;

namespace BrivoMex.Common.DocumentViews.Models.Analysis.OperationPoint
{
    /// <summary>
    /// The operating point with the transfer function and pole-zero analyses that build on it.
    /// </summary>
    public class OperationPoint
    {
        public bool TransferFunction { get; set; }
        public string Source { get; set; } = string.Empty;
        public string RefNode { get; set; } = "0";
        public bool PoleZeroAnalysis { get; set; }
        public string Input { get; set; } = string.Empty;
        public string InputRef { get; set; } = "0";
        public string Output { get; set; } = string.Empty;
        public string OutputRef { get; set; } = "0";
        /// <summary>
        /// Starts at the enum's zero value, while TransferFunctionType starts at Vol.
        /// </summary>
        public OperationPointPoleZeroAnalysisType AnalysisType { get; set; }
        public OperationPointPoleZeroTransferFunctionType TransferFunctionType { get; set; } = OperationPointPoleZeroTransferFunctionType.Vol;
        /// <summary>
        /// Get-only lists, filled in place.
        /// </summary>
        public List<string> Sources { get; } = new List<string>();
        public List<string> Nodes { get; } = new List<string>();
    }
}
