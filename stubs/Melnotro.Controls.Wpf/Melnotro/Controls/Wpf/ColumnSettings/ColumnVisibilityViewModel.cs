// Stand-in for the host's Melnotro.Controls.Wpf.ColumnSettings.ColumnVisibilityViewModel: a grid column's name, header, visibility and position.
namespace Melnotro.Controls.Wpf.ColumnSettings
{
    public class ColumnVisibilityViewModel : NotifyPropertyChangedBase
    {
        private string fieldName;
        private string header;
        private bool visible;
        private int visibleIndex;
        private int groupIndex = -1;

        public string FieldName { get => fieldName; set => Set(ref fieldName, value); }
        public string Header { get => header; set => Set(ref header, value); }
        public bool Visible { get => visible; set => Set(ref visible, value); }
        public int VisibleIndex { get => visibleIndex; set => Set(ref visibleIndex, value); }
        public int GroupIndex { get => groupIndex; set => Set(ref groupIndex, value); }
    }
}
