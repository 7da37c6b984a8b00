using System.Windows;
using DevExpress.Mvvm.UI;
using Melnotro.Controls.Wpf;
using SchLibGenerationTool.ViewModel;

namespace SchLibGenerationTool.WpfView.Services
{
    class CloseDialogService : ServiceBase, IClosable
    {
        /// <summary>
        /// Null when the service is attached to anything other than an Melnotro window.
        /// </summary>
        Melnotro.Controls.Wpf.Window Dialog { get { return AssociatedObject as Melnotro.Controls.Wpf.Window; } }

        public void Close(bool result)
        {
            // Setting DialogResult on a modal window closes it and makes ShowDialog return this
            // value.
            Dialog.DialogResult = result;
        }
    }
}
