/*
 * Code-behind for the clone dialog: the constructor builds the visual tree from XAML.
 * CloneDialogRunner supplies the initialised view model as DataContext, and the bindings take all
 * data and commands from it.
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
    /// Interaction logic for CloneProjectDialog.xaml
    /// </summary>
    public partial class CloneProjectDialog
    {
        /// <summary>
        /// InitializeComponent must run before DataContext is assigned by the runner's object
        /// initializer, so the bindings exist when the view model arrives.
        /// </summary>
        public CloneProjectDialog()
        {
            this.InitializeComponent();
        }
    }
}
