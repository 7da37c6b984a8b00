using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Common.Views.Controls
{
    /// <summary>
    /// Template column of the property grids; the layer editors find their rows' expand toggles in its cells.
    /// </summary>
    public class DataGridTemplateColumnEx : DataGridTemplateColumn
    {
    }
}
