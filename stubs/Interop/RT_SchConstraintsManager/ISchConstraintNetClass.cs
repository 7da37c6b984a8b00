// Stand-in for the host's interop interface RT_SchConstraintsManager.ISchConstraintNetClass.
namespace RT_SchConstraintsManager
{
    public interface ISchConstraintNetClass : ISchConstraintClass
    {
    }
}
