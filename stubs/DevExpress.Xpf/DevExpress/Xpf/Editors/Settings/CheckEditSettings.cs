// Stand-in for DevExpress.Xpf.Editors.Settings.CheckEditSettings: a check box editor.
namespace DevExpress.Xpf.Editors.Settings
{
    public class CheckEditSettings : BaseEditSettings
    {
    }
}
