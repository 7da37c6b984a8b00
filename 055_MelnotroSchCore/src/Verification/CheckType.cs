namespace Melnotro.Sch.Core.Verification
{
    /// <summary>
    /// Groups of design rule checks by scope and run time.
    /// </summary>
    public enum CheckType
    {
        eSchematic,     // schematic at a time violations
        eSchematicLong, // schematic at a time long running violations
        eProject,       // project level violations

        // Long running violations will be disabled in 'Interactive' mode
    }
}
