namespace Melnotro.Sch.SignalCreator.Utils
{
    /// <summary>
    /// The symbols that enclose a repeat value in a flattened name.
    /// </summary>
    public static class RepeatValuesUtils
    {
        public const string LessThanSymbol = "<";
        public const string GreaterThanSymbol = ">";
    }
}
