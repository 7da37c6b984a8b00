// Stand-in for the host's interop interface RT_SchConstraintsManager.ISchConstraintDifferentialPairClass.
namespace RT_SchConstraintsManager
{
    public interface ISchConstraintDifferentialPairClass : ISchConstraintClass
    {
    }
}
