/*
 * Code-behind for the modal library dialog: it keeps the model so notifications can be forwarded
 * to it, binds it as DataContext, and closes the window when the model raises RequestClose.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.Controls.Wpf;
using Melnotro.WSM.Dialogs.LibraryDialog.Interfaces;
using Melnotro.WSM.Dialogs.LibraryDialog.ViewModels;


namespace Melnotro.WSM.Dialogs.LibraryDialog.Views
{
    public partial class LibraryDialogView
    {
        public readonly ILibraryDialogViewModel Model;

        public LibraryDialogView(LibraryDialogViewModel model)
        {
            Model = model;

            DataContext = model;
            InitializeComponent();
            model.RequestClose += (sender, args) => Close();
        }
    }
}
