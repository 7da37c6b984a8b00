/*
 * Code-behind for the dialog window, which dismisses itself when it loses activation.
 */
using System;
using System.Windows;
using Melnotro.Controls.Wpf;

namespace Melnotro.Sch.SchematicDialogs.UI.Views.AlternatePinFunctions
{
    /// <summary>
    /// Interaction logic for AlternatePinFunctionsDialog.xaml
    /// </summary>
    public partial class AlternatePinFunctionsDialog : Melnotro.Controls.Wpf.Window
    {
        public AlternatePinFunctionsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closing on deactivation makes the modeless dialog go away as soon as focus moves
        /// elsewhere.
        /// </summary>
        private void AlternatePinFunctionsDialog_OnDeactivated(object sender, EventArgs e)
        {
            Close();
        }
    }
}
