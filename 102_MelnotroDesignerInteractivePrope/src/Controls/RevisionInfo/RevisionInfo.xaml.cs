/*
 * User control whose constructor only loads its XAML-defined layout through InitializeComponent.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Common.Views.Controls.RevisionInfo
{
    public partial class RevisionInfo : UserControl
    {
        public RevisionInfo()
        {
            this.InitializeComponent();
        }
    }
}
