namespace Melnotro.Sch.Core.Debug
{
    /// <summary>
    /// The outcome of an integrity check: whether it passed, and the message of the failure found
    /// (kept on a pass that repeats an already reported failure).
    /// </summary>
    public class IntegrityCheckerResult
    {
        public bool Result { get; }
        public string Message { get; }

        public IntegrityCheckerResult(bool result, string message = null)
        {
            Result = result;
            Message = message;
        }
    }
}
