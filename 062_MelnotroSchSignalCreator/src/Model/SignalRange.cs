namespace Melnotro.Sch.SignalCreator.Model
{
    /// <summary>
    /// Whether a signal spans the whole project (global) or one sheet instance (local).
    /// </summary>
    public enum SignalRange
    {
        eGlobal,
        eLocal,
        Global = eGlobal,
        Local = eLocal,
    }
}
