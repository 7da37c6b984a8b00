namespace Melnotro.Sch.Validation.Checks
{
    /// <summary>
    /// Marks a schematic check that runs only with the long-running check type, not in the default run.
    /// </summary>
    public interface ILongRunningCheck
    {
    }
}
