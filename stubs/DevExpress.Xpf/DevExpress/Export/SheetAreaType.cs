// Stand-in for DevExpress.Export.SheetAreaType: the part of an exported sheet a cell belongs to.
namespace DevExpress.Export
{
    public enum SheetAreaType
    {
        Header,
        DataArea
    }
}
