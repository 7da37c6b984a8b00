// Stand-in for DevExpress.Xpf.Editors.ComboBoxEdit: a combo box editor whose list can be opened.
namespace DevExpress.Xpf.Editors
{
    public class ComboBoxEdit : BaseEdit
    {
        public bool IsPopupOpen { get; set; }

        public void ShowPopup() => IsPopupOpen = true;
    }
}
