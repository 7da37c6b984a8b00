// Stand-in for the host's interop interface RT_Workspace.IComponentImplementation.
namespace RT_Workspace
{
    public interface IComponentImplementation : IDMObject
    {
        string DM_ModelName();
        int DM_DatafileCount();
        string DM_DatafileLocation(int index);
        string DM_DatafileFullPath(int index, string modelName, string kind, ref string fromFile);
        string DM_PortMap();
        bool DM_UseComponentLibrary();
        IPart DM_Part();
        string DM_GetStringParameterValue(string name);
        string DM_ModelType();
        bool DM_IsCurrent();
    }
}
