// Stand-in for DevExpress.Export.CustomizeCellEventHandler: the handler of an exported cell.
namespace DevExpress.Export
{
    public delegate void CustomizeCellEventHandler(CustomizeCellEventArgs e);
}
