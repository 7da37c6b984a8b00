namespace PDNAnalyzer.Common
{
    /// <summary>
    /// How far a control's value is set, shown by its colour.
    /// </summary>
    public enum ControlStatus
    {
        Undefined,
        Defined,
        Enabled,
        Disabled
    }
}
