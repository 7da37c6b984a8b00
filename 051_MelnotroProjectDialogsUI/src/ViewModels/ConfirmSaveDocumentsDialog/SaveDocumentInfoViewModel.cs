using Melnotro.Controls.Wpf;
using Melnotro.ProjectDialogs.UI.ViewModels.ConfirmSaveDocumentsDialog.Helpers;
using RT_ProjectDialogs;

namespace Melnotro.ProjectDialogs.UI.ViewModels.ConfirmSaveDocumentsDialog
{
    /// <summary>
    /// One document that is about to be saved, as the confirmation list shows it, with the
    /// user's decision for it.
    /// </summary>
    public class SaveDocumentInfoViewModel : NotifyPropertyChangedBase
    {
        private TSaveDocumentDecision decision;

        public SaveDocumentInfoViewModel(ISaveDocumentInfo documentInfo, string documentKind, string description,
            string documentName, string displayString, bool proposeSaveToServer)
        {
            DocumentInfo = documentInfo;
            DocumentKind = documentKind;
            Description = description;
            DocumentName = documentName;
            DisplayString = displayString;
            ProposeSaveToServer = proposeSaveToServer;
            // Saving to the server is proposed only where it is offered; otherwise a plain save.
            decision = proposeSaveToServer ? TSaveDocumentDecision.sdCheckIn : TSaveDocumentDecision.sdModify;
        }

        public ISaveDocumentInfo DocumentInfo { get; }

        public string DocumentKind { get; }

        public string Description { get; }

        public string DocumentName { get; }

        public string DisplayString { get; }

        public bool ProposeSaveToServer { get; }

        public string IconPath => ConfirmSaveHelper.GetIconPathFromDocumentKind(DocumentKind);

        public TSaveDocumentDecision Decision
        {
            get => decision;
            set => Set(ref decision, value);
        }
    }
}
