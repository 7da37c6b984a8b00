// Stand-in for the host's interop interface RT_Workspace.IGeneralReport.
namespace RT_Workspace
{
    public interface IGeneralReport
    {
        void StartReport();
        void StartSection(string name);
        void StartTableWithHeading(string name, string heading);
        void WriteRow(string values, string styles);
        void EndTable();
        void EndSection();
        void EndReport();
        string WriteToFile(string fileName);
    }
}
