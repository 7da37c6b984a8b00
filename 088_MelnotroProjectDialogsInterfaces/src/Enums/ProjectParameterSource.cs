namespace Melnotro.ProjectDialogs.Interfaces.Enums
{
    /// <summary>
    /// Where a managed project parameter's value comes from.
    /// </summary>
    public enum ProjectParameterSource
    {
        FromLocalBoard,
        SystemCalculated
    }
}
