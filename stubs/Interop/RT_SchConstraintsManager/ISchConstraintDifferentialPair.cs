// Stand-in for the host's interop interface RT_SchConstraintsManager.ISchConstraintDifferentialPair.
namespace RT_SchConstraintsManager
{
    public interface ISchConstraintDifferentialPair
    {
        string GetName();
    }
}
