namespace Melnotro.SystemBOM
{
    /// <summary>Represents the item issue levels.</summary>
    public enum IssueLevel
    {
        /// <summary>
        /// Represents Clear issue level.
        /// </summary>
        Clear = 0,

        /// <summary>
        /// Represents Undefined issue level.
        /// </summary>
        Undefined = 1,

        /// <summary>
        /// Represents Warning issue level.
        /// </summary>
        Warning = 2,

        /// <summary>
        /// Represents Error issue level.
        /// </summary>
        Error = 3,

        /// <summary>
        /// Represents FatalError issue level.
        /// </summary>
        FatalError = 4
    }
}
