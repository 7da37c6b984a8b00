/*
 * Exposes a COM-visible entry point that opens the library dialog modally and passes a
 * server-connected system notification on to the open dialog's model. ShowLibraryDialog keeps the
 * view in a field only while the dialog is shown, so HandleNotification reaches a model only
 * during that time and otherwise does nothing.
 */
using System.Runtime.InteropServices;
using RT_ClientServerInterface;
using RT_Workspace;
using Melnotro.WSM.Dialogs.LibraryDialog.ViewModels;
using Melnotro.WSM.Dialogs.LibraryDialog.Views;

namespace Melnotro.WSM.Dialogs
{
    #region Melnotro Designer External calls

    /// <summary>
    /// This entry class allows external calls to access this module
    /// In this case there are the IWSM_DialogManager and IWSM_DialogManagerEntry interfaces
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class Entry : IWSM_DialogManager, IWSM_DialogManagerEntry
    {
        private LibraryDialogView dialogView;
        public bool ShowLibraryDialog()
        {
            var view = new LibraryDialogView(new LibraryDialogViewModel());
            dialogView = view;
            // ShowDialog returns a nullable bool, and only an explicit true counts as success, so
            // a cancel and a null result both give false.
            var result = view.ShowDialog() == true;
            view.DataContext = null;
            dialogView = null;
            return result;
        }

        public void HandleNotification(INotification argNotification)
        {
            const int appServerConnected = 24;
            if (argNotification is ISystemNotification systemNotification)
            {
                switch (systemNotification.GetCode())
                {
                    case appServerConnected:
                        dialogView?.Model.OnServerConnected();
                        break;
                }
            }
        }
    }
    #endregion
}
