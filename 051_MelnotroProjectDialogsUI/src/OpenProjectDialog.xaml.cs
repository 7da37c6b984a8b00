/*
 * Code-behind for the open dialog: the constructor builds the visual tree from XAML.
 * OpenDialogRunner sets the freshly resolved view model as DataContext, and everything the dialog
 * shows or returns comes through those bindings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Melnotro.Dxp.Interfaces;
using Melnotro.Controls.Wpf;
using Autofac;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog;
using Melnotro.ProjectDialogs.UI.ViewModels.CloneDialog;
using Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using MessageBox = System.Windows.MessageBox;
using Melnotro.Dxp.Classes;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using System.Windows.Controls.Primitives;

using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.Sdk.DxpAppServer.Projects;
using DevExpress.Utils;

namespace Melnotro.ProjectDialogs.UI
{
    /// <summary>
    /// Interaction logic for OpenProjectDialog.xaml
    /// </summary>
    public partial class OpenProjectDialog
    {
        /// <summary>
        /// InitializeComponent runs before the runner's initializer assigns DataContext.
        /// </summary>
        public OpenProjectDialog()
        {
            this.InitializeComponent();
        }
    }
}
