// Stand-in for the host's interop interface RT_SchDataModel.ISchDataModelHelper: the host's services that the schematic server hands to the data model through SetHelper.
namespace RT_SchDataModel
{
    public interface ISchDataModelHelper
    {
        void FreeWrapper(object wrapper);
        Rt_Schematic.ISch_GraphicalObject ChooseGrafObject(Rt_Schematic.ISch_Document document, Rt_Schematic.TObjectId objectId, string prompt);
        string ChooseDocument(string documentKind, string currentDocumentPath, bool excludeCurrent, TChooseDocumentMode mode, string caption);
        object Document_CreateViewNotifier(Rt_Schematic.ISch_Document document);
        object Document_CreateLibraryViewNotifier(Rt_Schematic.ISch_Document document);
        Rt_Schematic.ISch_LibraryValidator SchLib_CreateLibraryValidator(Rt_Schematic.ISch_Lib schLib);
        object Document_CreateSelectionFilter();
        object SchLib_CreateSelectionFilter();
        Rt_Schematic.ISch_LibraryRuleChecker SchLib_LibraryRuleChecker_Create(Rt_Schematic.ISch_Lib schLib);
        bool SchLib_ShowLibraryEditorWorkSpace(Rt_Schematic.ISch_Lib schLib, bool forceLinkToVault);
        void ServerDocument_ClearUndoRedoStacks(SCHInterfaces.ISCH_DocumentInterface document);
        bool TBasicContainer_ObjectAttributesSame(Rt_Schematic.ISch_BasicContainer container, Rt_Schematic.ISch_BasicContainer other, bool skipServerParameters);
        int TBasicContainer_ReportAttributesDifferences(Rt_Schematic.ISch_BasicContainer container, Rt_Schematic.ISch_BasicContainer other, bool ignoreSpatialAttributes, ref string diffDescription);
        string TPort_GetState_NetNamesForPort(Rt_Schematic.ISch_Port port);
        string TLabel_GetVcsRevisionString(Rt_Schematic.ISch_Label label);
        string Image_InsertPicture(string fileName);
        Rt_Schematic.TSourceChangeAction Component_RunComponentSourceChangedDialog(bool allowSelectNew);
        bool VFS_FileExists(string path);
        void FileCache_CacheDDBLibraryDocument(string vfsAddress, ref string cachedFileName);
        void FileCache_CacheDDBLibraryDocumentModel(string libraryPath, string libReference, ref string cachedFileName);
        object GetHarnessNetFromHarnessNetObject(Rt_Schematic.ISch_GraphicalObject graphicalObject);
        bool FindReplace_Import_FromUser_Find(ref string searchText, ref Rt_Schematic.TFindReplaceIdentifierScope identifierScope,
            ref Rt_Schematic.TFindReplaceSheetScope documentScope, ref Rt_Schematic.TFindReplaceSelectionCriteria selectionCriteria,
            ref bool caseSensitive, ref bool navigateAfterFind, ref bool wholeWordOnly, ref bool isRegEx, ref bool maskMatching);
        bool FindReplace_Import_FromUser_Replace(ref string searchText, ref string replaceText, ref Rt_Schematic.TFindReplaceIdentifierScope identifierScope,
            ref Rt_Schematic.TFindReplaceSheetScope documentScope, ref Rt_Schematic.TFindReplaceSelectionCriteria selectionCriteria,
            ref bool caseSensitive, ref bool promptOnReplace, ref bool wholeWordOnly, ref bool isRegEx);
        bool FindReplace_RunJumpComponentDialog(out string searchText, out Rt_Schematic.TFindReplaceSheetScope documentScope);
        void FindReplace_RunTextFindNavigateDialog(IFindReplaceAsync findReplaceAsync, string searchText, IFoundObjects foundObjects,
            ref string lastNavigated, ref bool newSearch);
    }
}
