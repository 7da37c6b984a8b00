using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.ProjectDialogs.UI.ViewModels.ConfirmSaveDocumentsDialog.Helpers;
using RT_ProjectDialogs;

namespace Melnotro.ProjectDialogs.UI.ViewModels.ConfirmSaveDocumentsDialog
{
    /// <summary>
    /// The documents about to be saved that need the user's confirmation, and the dialog size for
    /// one document or a list.
    /// </summary>
    public class ConfirmSaveDocumentsDialogViewModel : DialogViewModelBase
    {
        public ObservableCollectionEx<SaveDocumentInfoViewModel> Documents { get; } = new ObservableCollectionEx<SaveDocumentInfoViewModel>();

        public double DialogWidth { get; private set; } = UiSettingsConstants.Defaults.DialogWidth;

        public double DialogHeight { get; private set; } = UiSettingsConstants.Defaults.DialogHeight;

        /// <summary>
        /// Documents that need no confirmation are left out of the list.
        /// </summary>
        public void Init(IEnumerable<ISaveDocumentInfo> documents, bool proposeSaveToServer)
        {
            Documents.ReplaceAllSuppressChangeEvents(documents
                .Select(document => ConfirmSaveHelper.GetSaveDocumentInfoViewModel(document, proposeSaveToServer))
                .Where(document => document != null));

            var single = Documents.Count == 1;
            DialogWidth = single ? UiSettingsConstants.Defaults.SingleDocumentDialogWidth : UiSettingsConstants.Defaults.DialogWidth;
            DialogHeight = !single ? UiSettingsConstants.Defaults.DialogHeight
                : proposeSaveToServer ? UiSettingsConstants.Defaults.SingleDocumentDialogHeight
                : UiSettingsConstants.Defaults.SingleDocumentWithoutSaveToServerDialogHeight;
            OnPropertyChanged(nameof(DialogWidth));
            OnPropertyChanged(nameof(DialogHeight));
        }
    }
}
