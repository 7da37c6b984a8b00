// Stand-in for the host's interop interface RT_Workspace.IAutomaticSheetsNumbers.
namespace RT_Workspace
{
    public interface IAutomaticSheetsNumbers
    {
    }
}
