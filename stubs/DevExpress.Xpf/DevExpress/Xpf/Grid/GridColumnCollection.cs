// Stand-in for DevExpress.Xpf.Grid.GridColumnCollection: a grid's columns, also found by field name.
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.Xpf.Grid
{
    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
        public GridColumn this[string fieldName] => this.FirstOrDefault(column => column.FieldName == fieldName);

        public GridColumn GetColumnByFieldName(string fieldName) => this[fieldName];

        /// <summary>Columns are changed together between BeginUpdate and EndUpdate; the stand-in lays none out.</summary>
        public void BeginUpdate()
        {
        }

        public void EndUpdate()
        {
        }

        protected override void InsertItem(int index, GridColumn item)
        {
            base.InsertItem(index, item);
            for (var i = 0; i < Count; i++) this[i].VisibleIndex = i;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            for (var i = 0; i < Count; i++) this[i].VisibleIndex = i;
        }
    }
}
