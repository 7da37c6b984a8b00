// Stand-in for the host's Melnotro.Sch.Interfaces.Design.IParameterEvaluator.
namespace Melnotro.Sch.Interfaces.Design
{
    public interface IParameterEvaluator
    {
        string Evaluate(Rt_Schematic.ISch_Label label, bool evaluateFormula, string ownerDescription);
    }
}
