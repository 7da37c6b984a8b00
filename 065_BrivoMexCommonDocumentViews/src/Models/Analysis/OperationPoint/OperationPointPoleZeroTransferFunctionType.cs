namespace BrivoMex.Common.DocumentViews.Models.Analysis.OperationPoint
{
    /// <summary>
    /// The transfer function of the pole-zero analysis: output voltage over input current or
    /// over input voltage.
    /// </summary>
    public enum OperationPointPoleZeroTransferFunctionType
    {
        Cur,
        Vol
    }
}
