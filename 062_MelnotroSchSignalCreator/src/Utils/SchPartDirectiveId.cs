namespace Melnotro.Sch.SignalCreator.Utils
{
    /// <summary>
    /// The names of the part parameters that are directives rather than component parameters.
    /// </summary>
    public enum SchPartDirectiveId
    {
        Rule,
        ClassName,
        CompClassName,
        DifferentialPair,
        DifferentialPairClassName
    }
}
