using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Common.Views.Controls
{
    /// <summary>
    /// The grid of the property panel's tables (cavities, associated parts, string parameters).
    /// </summary>
    public class DataGridEx : DataGrid
    {
    }
}
