// Stand-in for the host SDK's DXP.NotificationCode: the codes of the host's view and document notifications, with their names for logs.
using System.Linq;
using System.Reflection;

namespace DXP
{
    public static class NotificationCode
    {
        public static class ViewNotificationCode
        {
            public const int eShutdownProcess = 1;

            public static string ToString(int code) => NameOf(typeof(ViewNotificationCode), code);
        }

        public static class DocumentNotificationCode
        {
            public const int eOpening = 1;
            public const int eOpeningDocument = 2;
            public const int eClosing = 3;
            public const int eClosingDocument = 4;
            public const int eCompilationFinished = 5;
            public const int eViewOpen = 6;
            public const int eViewClose = 7;
            public const int eViewTabClose = 8;
            public const int eReload = 9;
            public const int eRenameDocument = 10;
            public const int eSaveDocument = 11;
            public const int eRefresh = 12;
            public const int eMakeProject = 13;
            public const int eProjectOptionsChanged = 14;
            public const int eAddDocument = 15;
            public const int eAddExistingDocument = 16;
            public const int eRemovingDocument = 17;
            public const int eRemovedDocument = 18;
            public const int eReOrganizeDocuments = 19;

            public static string ToString(int code) => NameOf(typeof(DocumentNotificationCode), code);
        }

        public static class SystemNotificationCode
        {
            public const int eOptionsChanged = 101;

            public static string ToString(int code) => NameOf(typeof(SystemNotificationCode), code);
        }

        public const int ProjectOpening = DocumentNotificationCode.eOpening;
        public const int DocumentOpening = DocumentNotificationCode.eOpeningDocument;
        public const int ProjectClosed = DocumentNotificationCode.eClosing;
        public const int DocumentClosed = DocumentNotificationCode.eClosingDocument;
        public const int ProjectCompiled = DocumentNotificationCode.eCompilationFinished;
        public const int RenameDocument = DocumentNotificationCode.eRenameDocument;
        public const int DocumentSaved = DocumentNotificationCode.eSaveDocument;
        public const int ProjectSettingsChanged = DocumentNotificationCode.eProjectOptionsChanged;
        public const int WorkspaceDocumentAdded = DocumentNotificationCode.eAddExistingDocument;
        public const int DocumentRemovingFromProject = DocumentNotificationCode.eRemovingDocument;
        public const int DocumentRemovedFromProject = DocumentNotificationCode.eRemovedDocument;
        public const int ProjectReordered = DocumentNotificationCode.eReOrganizeDocuments;
        public const int kCompiled = 20;
        public const int DocumentActivate = 21;
        public const int ProjectActivate = 22;
        public const int CopyProject = 23;
        public const int ProjectVariantChanged = 24;
        public const int DocumentSaving = 25;
        public const int ProjectImportStarted = 26;
        public const int ProjectImportFinished = 27;
        public const int ProjectManagedParametersChanged = 28;
        public const int LibraryRemoved = 29;
        public const int OptionsChanged = SystemNotificationCode.eOptionsChanged;
        public const int SchematicMultiPartFlowTypePrefsChanged = 102;
        public const int MyDXP_UserRightsChanged = 103;
        public const int LocalLibraryUpdated = 104;
        public const int VaultConnectionChanged = 105;
        public const int MelnotroPortalDocumentEdit = 1;
        public const int VersionControl_Checked_In = 1;

        /// <summary>The name of the code's constant, or the number where the type has none.</summary>
        private static string NameOf(System.Type codes, int code) =>
            codes.GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => f.IsLiteral && (int)f.GetRawConstantValue() == code)?.Name ?? code.ToString();
    }
}
