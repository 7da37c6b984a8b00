// Stand-in for the host's interop interface RT_PCB.IBoardStackReportSettings.
namespace RT_PCB
{
    public interface IBoardStackReportSettings
    {
    }
}
