/*
 * Window that passes its host panel to the view model to build the browser and set the cookie,
 * then starts navigation.
 */
using Melnotro.Altimade.UI.ViewModels;
using Melnotro.Controls.Wpf;

namespace Melnotro.Altimade.UI.Views;

/// <summary>
/// Interaction logic for BomIssuesView.xaml
/// </summary>
public partial class BomIssuesView : Window
{
    public BomIssuesView(BomIssuesViewModel viewModel)
    {
        InitializeComponent();
        viewModel.InitializeComponents(WebAppHostPanel);
        viewModel.Initialize();
    }
}
