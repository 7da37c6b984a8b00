// Stand-in for the host's interop interface RT_Workspace.ITextFrame.
namespace RT_Workspace
{
    public interface ITextFrame : IDMObject
    {
        string DM_Text();
    }
}
