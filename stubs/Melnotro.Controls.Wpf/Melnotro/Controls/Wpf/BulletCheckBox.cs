// Stand-in for the host's Melnotro.Controls.Wpf.BulletCheckBox: a check box drawn as a bullet.
namespace Melnotro.Controls.Wpf
{
    public class BulletCheckBox : System.Windows.Controls.CheckBox
    {
    }
}
