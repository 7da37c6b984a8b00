/*
 * Code-behind for the preparation view, which only loads its markup-defined content.
 */
using System.Windows.Controls;

namespace BrivoMex.Common.DocumentViews.Views.Preparation
{
    public partial class PreparationView : UserControl
    {
        public PreparationView()
        {
            InitializeComponent();
        }
    }
}
