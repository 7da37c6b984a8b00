// Stand-in for the host's Melnotro.Controls.Wpf.SelectColumnsViewModel: the columns the column chooser shows.
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Controls.Wpf
{
    public class SelectColumnsViewModel
    {
        public SelectColumnsViewModel(IEnumerable<ColumnDisplayViewModel> columns)
        {
            ColumnsSource = columns.ToList();
        }

        public IList<ColumnDisplayViewModel> ColumnsSource { get; }
    }
}
