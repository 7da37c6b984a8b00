// Stand-in for DevExpress.Xpf.Grid's band collection: a grid's bands, changed in batches between BeginUpdate and EndUpdate.
using System.Collections.ObjectModel;

namespace DevExpress.Xpf.Grid
{
    public class GridControlBandCollection : ObservableCollection<GridControlBand>
    {
        public int UpdateLevel { get; private set; }

        public void BeginUpdate() => UpdateLevel++;

        public void EndUpdate() => UpdateLevel--;
    }
}
