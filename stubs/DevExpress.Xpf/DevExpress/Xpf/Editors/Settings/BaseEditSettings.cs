// Stand-in for DevExpress.Xpf.Editors.Settings.BaseEditSettings: the editor a grid column uses.
namespace DevExpress.Xpf.Editors.Settings
{
    public class BaseEditSettings
    {
    }
}
