// Stand-in for the host's interop interface RT_SchConstraintsManager.ISchConstraintClass.
namespace RT_SchConstraintsManager
{
    public interface ISchConstraintClass
    {
        string GetName();
    }
}
