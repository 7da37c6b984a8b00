// Stand-in for the host's interop interface RT_PCB.IBoardStackReportSettings.
namespace RT_PCB
{
    public interface IBoardStackReportSettings
    {
        int GetColumnCount();
        string GetColumnName(int index);
        bool GetColumnVisible(int index);
        void SetColumn(int position, string name, bool visible);
        bool GetUnitsInMils();
        void SetUnitsInMils(bool value);
    }
}
