// Stand-in for DevExpress.Export.ExportType: how a grid is exported.
namespace DevExpress.Export
{
    public enum ExportType
    {
        Default,
        DataAware
    }
}
