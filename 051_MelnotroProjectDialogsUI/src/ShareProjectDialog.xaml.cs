/*
 * Code-behind for the share dialog: the constructor only builds the visual tree from its XAML, and
 * every other behaviour comes from bindings to whatever DataContext its creator assigns.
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
    /// Interaction logic for ShareProjectDialog.xaml
    /// </summary>
    public partial class ShareProjectDialog 
    {
        /// <summary>
        /// InitializeComponent must run before any DataContext or property is set on the instance,
        /// so that the named XAML elements exist.
        /// </summary>
        public ShareProjectDialog()
        {
            this.InitializeComponent();

        }


    }
}
