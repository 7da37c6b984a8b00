// Stand-in for the host's interop interface RT_SchConstraintsManager.ISchConstraint.
namespace RT_SchConstraintsManager
{
    public interface ISchConstraint
    {
        string GetName();
        string GetDescription();
        string GetUniqueId();
        int GetKind();
        string GetAttributes();
    }
}
