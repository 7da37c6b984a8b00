namespace BrivoMex.Common.DocumentViews.Models.Results
{
    /// <summary>
    /// The analysis a stored result comes from.
    /// </summary>
    public enum SimulationResultType
    {
        None,
        OperationPoint,
        DCSweep,
        Transient,
        ACSweep,
    }
}
