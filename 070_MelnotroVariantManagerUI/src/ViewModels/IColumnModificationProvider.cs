/*
 * Bundles the read-only commands that act on grid columns (edit, clone, delete one and delete all)
 * plus one that shows properties.
 */
using System.Windows.Input;

namespace Melnotro.VariantManager.UI.ViewModels
{
    public interface IColumnModificationProvider
    {
        ICommand EditColumnCommand { get; }
        ICommand CloneColumnCommand { get; }
        ICommand DeleteColumnCommand { get; }
        ICommand DeleteAllColumnsCommand { get; }
        ICommand ShowPropertiesCommand { get; }
    }
}
