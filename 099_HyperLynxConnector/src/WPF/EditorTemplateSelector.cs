/*
 * Picks a per-cell editor template for a DevExpress grid whose rows are dynamic objects: when a
 * row's "Type" entry is anything but "0", the cell gets the "readonlytext" resource.
 */
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace HyperLynxConnector.WPF
{
    public class EditorTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            GridCellData cellData = (GridCellData) item;

            var row = cellData.RowData.Row as ExpandoObject;
            if (row is System.Collections.Generic.IDictionary<string, object> dict)
            {
                if (dict.ContainsKey("Type"))
                {
                    var type = (string)dict["Type"];
                    if (type != "0")
                        return (DataTemplate)((FrameworkElement)container).FindResource("readonlytext");
                }
            }
            // Rows without a "Type" key, or with "0", get null, leaving the grid's default
            // editable template.
            return null;
        }
    }
}
