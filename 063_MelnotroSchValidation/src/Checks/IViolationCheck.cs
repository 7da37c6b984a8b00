namespace Melnotro.Sch.Validation.Checks
{
    /// <summary>
    /// A check the Checker finds by reflection: its namespace is where the Checker looks for checks.
    /// </summary>
    public interface IViolationCheck
    {
    }
}
