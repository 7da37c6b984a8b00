namespace PDNAnalyzer.Source_Code
{
    /// <summary>
    /// The stages a simulation run reports.
    /// </summary>
    public enum ProgressStatus
    {
        StartODB,
        FinishODB,
        EndSuccessfullly,
        EndFailed,
        Cancelled
    }

    public enum ModelChangedType
    {
    }

    public enum VirtualCompIdType
    {
    }
}
