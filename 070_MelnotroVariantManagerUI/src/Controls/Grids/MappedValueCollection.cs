using System.Collections.ObjectModel;
using System.Linq;

namespace Melnotro.VariantManager.UI.Controls.Grids
{
    /// <summary>
    /// The cells of a grid, one mapped value for each column and row pair.
    /// </summary>
    public class MappedValueCollection : ObservableCollection<MappedValue>
    {
        /// <summary>
        /// Returns the cell of the column and row, adding an empty one when there is none.
        /// </summary>
        public MappedValue ReturnIfExistAddIfNot(object columnBinding, object rowBinding)
        {
            var value = this.FirstOrDefault(item => Equals(item.ColumnBinding, columnBinding) && Equals(item.RowBinding, rowBinding));
            if (value == null)
            {
                value = new MappedValue { ColumnBinding = columnBinding, RowBinding = rowBinding };
                Add(value);
            }

            return value;
        }
    }
}
