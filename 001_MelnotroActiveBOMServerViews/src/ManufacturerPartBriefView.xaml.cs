/*
 * Code-behind that only loads the XAML markup of a user control and exposes a fixed group-name
 * string for bindings.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melnotro.ActiveBOM.Server.Views
{
    /// <summary>
    /// Interaction logic for ManufacturerPartBriefView.xaml
    /// </summary>
    public partial class ManufacturerPartBriefView : UserControl
    {
        public ManufacturerPartBriefView()
        {
            InitializeComponent();
        }

        public static string PartPictureSharedSizeColumnGroup { get; } = "PartPictureColumnGroup";
    }
}
