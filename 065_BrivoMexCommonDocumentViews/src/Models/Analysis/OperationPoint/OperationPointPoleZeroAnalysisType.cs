namespace BrivoMex.Common.DocumentViews.Models.Analysis.OperationPoint
{
    /// <summary>
    /// Poles and zeros, poles only or zeros only.
    /// </summary>
    public enum OperationPointPoleZeroAnalysisType
    {
        PZ,
        P,
        Z
    }
}
