// Stand-in for DevExpress.Export.CustomizeCellEventArgs: one exported cell, whose value a handler may replace.
namespace DevExpress.Export
{
    public class CustomizeCellEventArgs
    {
        public SheetAreaType AreaType { get; set; }

        public string ColumnFieldName { get; set; }

        public object Value { get; set; }

        public bool Handled { get; set; }
    }
}
