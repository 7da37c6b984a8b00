// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.Editors.IEditor: marks an editor control.
namespace Melnotro.Controls.Wpf.Editors
{
    public interface IEditor
    {
    }
}
