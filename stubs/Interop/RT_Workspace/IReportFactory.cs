// Stand-in for the host's interop interface RT_Workspace.IReportFactory.
namespace RT_Workspace
{
    public interface IReportFactory
    {
        IGeneralReport BuildGeneralReport(string name);
    }
}
