// Stand-in for DevExpress.Xpf.Editors.Settings.TextEditSettings: a text editor with an input mask.
namespace DevExpress.Xpf.Editors.Settings
{
    public class TextEditSettings : BaseEditSettings
    {
        public MaskType MaskType { get; set; }

        public string Mask { get; set; }

        public bool MaskUseAsDisplayFormat { get; set; }
    }
}
