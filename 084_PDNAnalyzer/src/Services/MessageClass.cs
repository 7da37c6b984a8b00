namespace PDNA.Services
{
    /// <summary>
    /// The severity of a simulation message, which picks its caption in the report.
    /// </summary>
    public enum MessageClass
    {
        Information,
        Hint,
        Warning,
        Error,
        FatalError
    }
}
