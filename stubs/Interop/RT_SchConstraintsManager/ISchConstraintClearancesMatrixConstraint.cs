// Stand-in for the host's interop interface RT_SchConstraintsManager.ISchConstraintClearancesMatrixConstraint.
namespace RT_SchConstraintsManager
{
    public interface ISchConstraintClearancesMatrixConstraint : ISchConstraint
    {
        SchConstraintClearancesMatrixLayer GetLayerType();
        string GetScope2Expression();
    }
}
