/*
 * View that loads its XAML and exposes its DataContext cast to PrimitivesDefaultsViewModel; the
 * getter throws InvalidCastException when a different non-null type is bound.
 */
using Melnotro.Designer.SystemDesign.UI.ViewModels.PrimitiveDefaults;
using System.Windows.Controls;

namespace Melnotro.Designer.SystemDesign.UI.Views.PrimitiveDefaults
{
    public partial class PrimitiveDefaultsView : UserControl
    {
        public PrimitiveDefaultsView()
        {
            InitializeComponent();
        }

        public PrimitivesDefaultsViewModel ViewModel => (PrimitivesDefaultsViewModel)DataContext;
    }
}
