// Stand-in for the host's interop interface RT_Workspace.IParameterVariation.
namespace RT_Workspace
{
    public interface IParameterVariation
    {
        string DM_ParameterName();
        void DM_SetParameterName(string name);
        string DM_VariedValue();
        void DM_SetVariedValue(string value);
    }
}
