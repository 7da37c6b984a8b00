/*
 * Defines a grid column whose cells are ChainDataGridViewImageCell instances, with its width
 * scaled to the screen DPI. The template setter rejects any other cell type, so every cell the
 * column creates can draw chip text.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace JTAGMaps.Source_Code
{
    [ComVisible(false)]
    public class ChainDataGridViewImageColumn : DataGridViewColumn
    {
        public ChainDataGridViewImageColumn(uint dpiX) :
            base(new ChainDataGridViewImageCell())
        {
            // Scales the base width by dpiX / 96, multiplying before the integer division. For
            // example, dpiX 144 gives 1.5 times CGT_DEVICE_CELL_WIDTH.
            Width = Constants.CGT_DEVICE_CELL_WIDTH * (int) dpiX / 96;
        }

        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                // Ensure that the cell used for the template is a ChainDataGridViewImageCell.
                if (value == null ||
                    !(value is ChainDataGridViewImageCell))
                {
                    throw new System.ArgumentException("Invalid cell type, ChainDataGridViewImageColumns can only contain ChainDataGridViewImageCells");
                }
                base.CellTemplate = value;
            }
        }
    }
}
