/*
 * Finds and replaces text in schematic documents and lists each hit in the messages panel with a
 * zoom command. Each public entry point loads the search settings from a parameter string or a
 * dialog into findReplaceData, then hands off to a Perform method that picks documents by
 * DocumentScope. For each document, the code walks the chosen object set with hidden component
 * fields shown for the duration, filters objects by selection and by a wildcard or regex mask, and
 * either records hits or rewrites text. msgManager, the counters and replaceAborted are shared,
 * mutable state: an entry point sets msgManager for its own call, Perform methods reset the
 * counters, and the entry point reads them afterwards for the result dialog. Text searches can
 * expand to per-room hits when the project's physical documents are loaded. The last find entry
 * point and its arguments are stored so PerformNewSearch can rerun it.
 */
using Basic;
using NLog;
using Rt_Schematic;
using RT_ClientServerInterface;
using RT_LogicalDocument;
using RT_SchDataModel;
using RT_Workspace;
using SCHInterfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Logger = NLog.Logger;
using Melnotro.Sch.Base.Extensions;
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using Melnotro.Sch.DataModel.EngineObjects.Utils.BoundingRectangle;
using Melnotro.Sch.Interfaces.Editor;
using Melnotro.Sch.Interfaces.UI;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.Utils;
using Consts = Rt_Schematic.Consts;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.FindReplace
{
    /// <summary>
    /// Find and Replace for Schematic documents.
    /// </summary>
    public class FindReplace : SCHInterfaces.IFindReplace, IFindReplaceAsync
    {
        /// <summary>
        /// Records which find entry point ran last so PerformNewSearch can call it again; None
        /// matches no case there, so nothing reruns.
        /// </summary>
        private enum LastFindState { None, TextFind, ComponentFind, FindNextText }

        /// <summary>
        /// The prefix plus the current search text forms the message class, so the hits of one
        /// search can be cleared together by DoFindNextText.
        /// </summary>
        private const string MsgClassFind = "Find: ";
        private const string MsgClassReplace = "Replace: ";

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IFindReplaceDialogs findReplaceDialogs;
        private readonly IWorkspace workspace;
        private readonly IClient client;
        private readonly WildCardChecker wildCardChecker;
        /// <summary>
        /// Current search and replace settings; DoComponentFind swaps in forced settings and
        /// restores a clone afterwards, so the user's text-find options survive a component jump.
        /// </summary>
        private IFindReplaceData findReplaceData;
        /// <summary>
        /// Navigation id of the object to resume from; empty makes DoFindNextText fall back to a
        /// full DoTextFind, and the navigate dialog may rewrite it through ref.
        /// </summary>
        private string lastNavigated;
        /// <summary>
        /// Set when the user cancels a replace prompt; checked by the document loops and by
        /// ReplaceMatchedObject so the remaining work is skipped without further prompts.
        /// </summary>
        private bool replaceAborted;
        private int textFoundCount;
        private int textReplaceCount;
        /// <summary>
        /// Maps a logical document path (case-insensitive) to room name to physical document; reset
        /// to null at the start of each find, and non-null only when the scope asks for
        /// physical-sheet expansion.
        /// </summary>
        private Dictionary<string, Dictionary<string, IDocument>> projectPhysicalDocuments;
        /// <summary>
        /// Assigned in the same using statement that each entry point opens, so AddTextFound and
        /// ReplaceMatchedObject post to the wrapper of the call in progress.
        /// </summary>
        private ComWrapperExt<IMessagesManager> msgManager;
        /// <summary>
        /// Document and parameters of the last find call, replayed by PerformNewSearch.
        /// </summary>
        private ISCH_DocumentInterface lastSchDocument;
        private string lastParameters;
        private LastFindState lastFindState;

        /// <summary>
        /// Missing workspace or client fall back to the IoC container and the global client; if
        /// either is still null, each Do* entry point returns at once without doing anything.
        /// </summary>
        public FindReplace(IFindReplaceDialogs findReplaceDialogs, IWorkspace workspace = null, IClient client = null)
        {
            this.workspace = workspace ?? IoCProvider.ResolveOptional<IWorkspace>();
            this.client = client ?? DXP.GlobalVars.Client;
            this.findReplaceDialogs = findReplaceDialogs;
            // Starts with default settings, which Import_FromIniFile can later overwrite.
            findReplaceData = new FindReplaceData();
            wildCardChecker = new WildCardChecker();
        }

        /// <summary>
        /// Jumps to a component by designator: prompts for the designator and sheet scope, forces a
        /// case-insensitive whole-word search over components only with navigation on, and repeats
        /// while the navigate dialog asks for a new search.
        /// </summary>
        public void DoComponentFind(ISCH_DocumentInterface schDocument, string parameters)
        {
            if (workspace == null || client == null) { return; }
            lastFindState = LastFindState.ComponentFind;
            lastSchDocument = schDocument;
            lastParameters = parameters;
            // Snapshot taken before the forced settings below overwrite the user's options; the
            // finally block puts it back.
            var savedState = (FindReplaceData)findReplaceData.Clone();
            var stopwatch = new Stopwatch();
            // BeginUpdate and EndUpdate bracket all messages added during the search; the wrapper
            // is disposed when the method exits, after the finally block has run EndUpdate.
            using var messagesManager = msgManager = new ComWrapperExt<IMessagesManager>(workspace.DM_MessagesManager(), workspace);
            messagesManager.Value?.BeginUpdate();
            try
            {
                bool newSearch;
                do
                {
                    newSearch = false;

                    // A cancelled dialog leaves newSearch false, which ends the loop.
                    if (findReplaceDialogs.RunJumpComponentDialog(out var designator, out var sheetScopes))
                    {
                        findReplaceData.SearchText = designator;
                        findReplaceData.DocumentScope = sheetScopes;
                        findReplaceData.CaseSensitive = false;
                        findReplaceData.NavigateAfterFind = true;
                        findReplaceData.WholeWordOnly = true;
                        findReplaceData.IdentifierScope = TFindReplaceIdentifierScope.schFindReplaceComponents;
                        findReplaceData.SelectionCriteria = TFindReplaceSelectionCriteria.schFindReplaceNone;
                        stopwatch.Start();
                        // searchInProgress is false, so the first hit becomes the new
                        // lastNavigated.
                        PerformTextFind(schDocument, false, out newSearch);
                        stopwatch.Stop();
                        if (!newSearch)
                        {
                            findReplaceDialogs.ShowSearchResult(textFoundCount, findReplaceData);
                        }
                    }
                }
                while (newSearch == true);
            }
            finally
            {
                // Restored before the log line, so the logged IsRegEx comes from the restored
                // settings, not the forced ones.
                findReplaceData = savedState;
                Logger.Info($"[Find/Raplace] DoComponentFind: {stopwatch.ElapsedMilliseconds} ms, regEx: {findReplaceData.IsRegEx}");
                // The second timing measures only EndUpdate, which is when the batched messages
                // are pushed to the panel.
                stopwatch.Restart();
                messagesManager.Value?.EndUpdate();
                stopwatch.Stop();
                Logger.Info($"[Find/Raplace] Populate message panel: {stopwatch.ElapsedMilliseconds} ms");
            }
        }

        /// <summary>
        /// Continues the previous search: with no search text or no navigation point it behaves as
        /// DoTextFind; otherwise it reruns with searchInProgress true so the navigate dialog opens
        /// from lastNavigated.
        /// </summary>
        public void DoFindNextText(ISCH_DocumentInterface schDocument, string parameters)
        {
            if (workspace == null || client == null) { return; }
            lastFindState = LastFindState.FindNextText;
            lastSchDocument = schDocument;
            lastParameters = parameters;
            if (string.IsNullOrEmpty(findReplaceData.SearchText) || string.IsNullOrEmpty(lastNavigated))
            {
                DoTextFind(schDocument, parameters);
                return;
            }

            using var messagesManager = msgManager = new ComWrapperExt<IMessagesManager>(workspace?.DM_MessagesManager(), workspace);
            messagesManager.Value?.BeginUpdate();
            var stopwatch = new Stopwatch();
            try
            {
                // Same class string that AddTextFound uses, so the previous run's hits for this
                // text are removed before new ones are added.
                var messageClass = MsgClassFind + findReplaceData.SearchText;
                // Clear messages.
                messagesManager.Value?.ClearMessagesOfClass(messageClass);
                stopwatch.Start();
                PerformTextFind(schDocument, true, out bool newSearch);
                stopwatch.Stop();

                if (newSearch)
                {
                    // DoTextFind opens its own message-manager wrapper and reassigns msgManager,
                    // so messages from that nested search go to its wrapper.
                    DoTextFind(schDocument, parameters);
                }
                else
                {
                    findReplaceDialogs.ShowSearchResult(textFoundCount, findReplaceData);
                }
            }
            finally
            {
                Logger.Info($"[Find/Raplace] DoFindNextText: {stopwatch.ElapsedMilliseconds} ms, regEx: {findReplaceData.IsRegEx}");
                stopwatch.Restart();
                messagesManager.Value?.EndUpdate();
                stopwatch.Stop();
                Logger.Info($"[Find/Raplace] Populate message panel: {stopwatch.ElapsedMilliseconds} ms");
            }
        }

        /// <summary>
        /// Reads the settings from parameters, or failing that from the user's find dialog, runs
        /// the search, and repeats while the navigate dialog requests a new search.
        /// </summary>
        public void DoTextFind(ISCH_DocumentInterface schDocument, string parameters)
        {
            if (workspace == null || client == null) { return; }
            lastFindState = LastFindState.TextFind;
            lastSchDocument = schDocument;
            lastParameters = parameters;
            var stopwatch = new Stopwatch();
            using var messagesManager = msgManager = new ComWrapperExt<IMessagesManager>(workspace.DM_MessagesManager(), workspace);
            messagesManager.Value?.BeginUpdate();
            try
            {
                bool showDialog;
                do
                {
                    showDialog = false;
                    // A parameter string that sets the state skips the dialog; otherwise the
                    // dialog result decides whether any search runs.
                    if (findReplaceData.SetStateFromParameters(parameters))
                    {
                        stopwatch.Start();
                        PerformTextFind(schDocument, false, out showDialog);
                        stopwatch.Stop();
                        if (!showDialog)
                        {
                            findReplaceDialogs.ShowSearchResult(textFoundCount, findReplaceData);
                        }
                    }
                    else
                    {
                        if (findReplaceDialogs.ImportFromUserFind(findReplaceData))
                        {
                            stopwatch.Start();
                            PerformTextFind(schDocument, false, out showDialog);
                            stopwatch.Stop();
                            if (!showDialog)
                            {
                                findReplaceDialogs.ShowSearchResult(textFoundCount, findReplaceData);
                            }
                        }
                    }
                }
                while (showDialog && workspace != null && client != null);
            }
            catch (ArgumentException exception)
            {
                DXP.Utils.ShowError(exception.Message, string.Empty);
            }
            finally
            {
                Logger.Info($"[Find/Raplace] DoTextFind: {stopwatch.ElapsedMilliseconds} ms, regEx: {findReplaceData.IsRegEx}");
                stopwatch.Restart();
                messagesManager.Value?.EndUpdate();
                stopwatch.Stop();
                Logger.Info($"[Find/Raplace] Populate message panel: {stopwatch.ElapsedMilliseconds} ms");
            }
        }

        /// <summary>
        /// Takes the settings from parameters or the replace dialog and does nothing if both fail;
        /// unlike the find entry points it leaves lastFindState unchanged, so PerformNewSearch
        /// never reruns a replace.
        /// </summary>
        public void DoTextFindAndReplace(ISCH_DocumentInterface schDocument, string parameters)
        {
            if (workspace == null || client == null) { return; }
            if (findReplaceData.SetStateFromParameters(parameters) ||
                findReplaceDialogs.ImportFromUserReplace(findReplaceData))
            {
                // put focus on the schematic document
                using var messagesManager = msgManager = new ComWrapperExt<IMessagesManager>(workspace.DM_MessagesManager(), workspace);
                schDocument?.GetFirstGraphicalView()?.SetFocus();
                messagesManager.Value?.BeginUpdate();
                try
                {
                    PerformTextReplace(schDocument);
                    findReplaceDialogs.ShowReplaceResult(textReplaceCount, findReplaceData, replaceAborted);
                }
                finally
                {
                    messagesManager.Value?.EndUpdate();
                }
            }
        }

        public void Import_FromIniFile(IOptionsReader optionsReader)
        {
            findReplaceData.ImportFromIniFile(optionsReader);
        }

        public void Export_ToIniFile(IOptionsWriter optionsWriter)
        {
            findReplaceData.ExportToIniFile(optionsWriter);
        }

        /// <summary>
        /// Pulls the first "{search=change}" group out of controlString and removes it through ref,
        /// so repeated calls consume groups left to right. For example, "{ab=cd}{!x=y}" yields
        /// ab→cd with controlString becoming "{!x=y}", then x→y with ignoreCase turned on and
        /// controlString empty, and a third call returns false.
        /// </summary>
        private static bool GetControlExpression(ref string controlString, ref bool ignoreCase, out string searchFor, out string changeTo)
        {
            searchFor = string.Empty;
            changeTo = string.Empty;
            int openBracketIndex = controlString.IndexOf("{", StringComparison.Ordinal);
            int closeBracketIndex = controlString.IndexOf("}", StringComparison.Ordinal);

            // Fails when either brace is missing or the first '}' comes before the first '{', as
            // in "}{a=b}".
            if (openBracketIndex == -1 || closeBracketIndex == -1 || openBracketIndex > closeBracketIndex)
            {
                return false;
            }
            string exprString = string.Empty;
            // Removes one character at the opening index per step,
            // closeBracketIndex−openBracketIndex+1 times, which cuts out the span from '{' to '}'
            // inclusive and collects it in exprString.
            for (int index = openBracketIndex; index <= closeBracketIndex; index++)
            {
                exprString += controlString[openBracketIndex];
                controlString = controlString.Remove(openBracketIndex, 1);
            }
            exprString = exprString.Trim();
            // The collected span always starts with '{' and ends with '}', so this strips exactly
            // the two braces.
            exprString = exprString.Substring(1, exprString.Length - 2);
            int exclamationMarkIndex = exprString.IndexOf('!');
            // Because ignoreCase is passed by ref, a '!' in one group keeps case-insensitive
            // matching on for every later group as well.
            ignoreCase = ignoreCase || exclamationMarkIndex != -1;
            if (exclamationMarkIndex != -1)
            {
                // Only the first '!' is removed; any later '!' stays part of the expression text.
                exprString = exprString.Remove(exclamationMarkIndex, 1);
            }
            int equalIndex = exprString.IndexOf('=');
            // A group without '=' or with an empty left side returns false, which ends the loop in
            // ModifyStringByControlString, so groups after it are not applied.
            if (equalIndex == -1)
            {
                return false;
            }
            // Splits at the first '=', so "{a = b=c}" gives search "a" and change "b=c".
            string searchForLocal = exprString.Substring(0, equalIndex).Trim();
            string changeToLocal = exprString.Substring(equalIndex + 1).Trim();
            if (string.IsNullOrEmpty(searchForLocal))
            {
                return false;
            }
            searchFor = searchForLocal;
            changeTo = changeToLocal;
            return true;
        }

        /// <summary>
        /// Sets the general field to 1, which ObjectHasBeenProcessed treats as processed, on the
        /// object and, for components and sheet symbols, also on their designator or sheet-name
        /// child so the iterator does not rewrite those again.
        /// </summary>
        private static void MarkObjectAsUnProcessed(IGraphicalObject graphicalObject)
        {
            graphicalObject.SetState_GeneralField(1);
            // Component designators and sheet symbol names need special attention.
            if (graphicalObject is ISchComponent schComponent)
            {
                schComponent.GetState_Designator().SetState_GeneralField(1);
                return;
            }
            if (graphicalObject is ISchSheetSymbol schSheetSymbol)
            {
                schSheetSymbol.GetState_SheetName().SetState_GeneralField(1);
            }
        }

        private static bool ObjectHasBeenProcessed(IGraphicalObject graphicalObject)
        {
            // Any non-zero general field counts as processed; MarkAllObjectsAsUnProcessed sets it
            // back to 0.
            return graphicalObject.GetState_GeneralField() != 0;
        }
        /// <summary>
        /// Clears the general-field flag on all spatial objects of the current part; replace calls
        /// it before and after a document so flags never carry over between runs.
        /// </summary>
        private static void MarkAllObjectsAsUnProcessed(ISchDocument document)
        {
            SchIterator schIterator = new SchIterator(document, TLookupDepth.eLookIn, new TObjectSet(RtSchematicExt.SpatialObjectsSet.ToArray()));
            schIterator.AddFilter_CurrentPartPrimitives();
            var iterator = schIterator.GetObjects<IGraphicalObject>();
            foreach (IGraphicalObject graphicalObject in iterator)
            {
                graphicalObject.SetState_GeneralField(0);
            }
        }

        /// <summary>
        /// Joins document name, numeric object id, identifier string and centre X and Y with no
        /// separators into one comparison key; an object without an owner document gets an empty
        /// id.
        /// </summary>
        private static string GetNavigationId(IGraphicalObject graphicalObject)
        {
            ISchDocument doc = graphicalObject.GetOwnerDocumentExt();
            if (doc != null)
            {
                return $"{doc.GetState_DocumentName()}{(int)graphicalObject.GetState_ObjectId()}{graphicalObject.GetState_IdentifierString()}{graphicalObject.GetState_CenterLocation().X}{graphicalObject.GetState_CenterLocation().Y}";
            }
            return string.Empty;
        }

        /// <summary>
        /// Resets the count and abort flag, then dispatches by scope; the whole-project scope has
        /// no case here, so it reaches default and nothing is replaced.
        /// </summary>
        private void PerformTextReplace(ISCH_DocumentInterface schDocument)
        {
            textReplaceCount = 0;
            replaceAborted = false;

            switch (findReplaceData.DocumentScope)
            {
                case TFindReplaceSheetScope.schFindReplaceAllOpenDocs:
                    PerformTextReplaceOnOpenDocuments();
                    break;
                case TFindReplaceSheetScope.schFindReplaceSelectedDocsOnly:
                    PerformTextReplaceOnProjectDocuments(schDocument);
                    break;
                case TFindReplaceSheetScope.schFindReplaceCurrentDocOnly:
                    PerformTextReplaceOnDocument(schDocument.GetIData());
                    break;
                default:
                    return;
            }
        }

        // Performs text replacement in physical documents of the sheet
        private void PerformTextReplaceOnProjectDocuments(ISCH_DocumentInterface schDocument)
        {
            // Only a server document provides the file name used to find its sibling sheets in the
            // project.
            if (!(schDocument is IServerDocument currentDocument))
            {
                return;
            }

            IEnumerable<string> fileNames = DocumentUtils.GetListOfDocumentInProject("SCH", currentDocument.GetFileName(), workspace, client);
            foreach (var documentPath in fileNames)
            {
                if (replaceAborted)
                {
                    break;
                }

                // Reuses an already-open document, otherwise opens it by path so closed project
                // sheets are also processed.
                var serverDoc = new ComWrapperExt<IServerDocument>(client.GetDocumentByPath(documentPath), client);
                if (serverDoc.Value == null)
                {
                    serverDoc = new ComWrapperExt<IServerDocument>(client.OpenDocument("SCH", documentPath), client);
                }
                if (serverDoc.Value is ISCH_DocumentInterface schDoc)
                {
                    PerformTextReplaceOnDocument(schDoc.GetIData());
                }
                serverDoc.Dispose();
            }
            // After processing show back the current document.
            client.ShowDocument(currentDocument);
        }

        // Performs text replacement in the open sheets ("Open Documents")
        private void PerformTextReplaceOnOpenDocuments()
        {
            // Resolve, not ResolveOptional, is used here, so the server module must be registered
            // for the open-documents scope.
            var server = IoCProvider.Resolve<IServerModule>();
            IEnumerable<string> docPaths = server.GetOpenSchDocumentsFilePaths();
            foreach (string documentPath in docPaths)
            {
                if (replaceAborted)
                {
                    break;
                }
                using var serverDoc = new ComWrapperExt<IServerDocument>(client.GetDocumentByPath(documentPath), client);
                if (serverDoc.Value is ISCH_DocumentInterface schDoc)
                {
                    PerformTextReplaceOnDocument(schDoc.GetIData());
                }
            }
        }

        /// <summary>
        /// Replaces text in one document: clears processed flags, temporarily shows hidden fields
        /// on components so their hidden parameters are visited, walks the object set for the
        /// identifier scope, then restores the hidden fields and clears the flags again.
        /// </summary>
        private void PerformTextReplaceOnDocument(ISchDocument document)
        {
            MarkAllObjectsAsUnProcessed(document);
            var schComponentsWithHiddenProperties = new List<ISchComponent>();
            try
            {
                // Make hidden parameters visible for all parts of sch components (before search).
                var iterator = new SchIterator(document, TLookupDepth.eLookIn, TObjectId.eSchComponent);
                foreach (ISchComponent schComponent in iterator.GetObjects<ISchComponent>())
                {
                    // Only components that were hiding fields are recorded, so the finally block
                    // hides fields again on exactly those and leaves the others as they were.
                    if (!schComponent.GetState_ShowHiddenFields())
                    {
                        schComponentsWithHiddenProperties.Add(schComponent);
                        schComponent.SetState_ShowHiddenFields(true);
                    }
                }

                // The same iterator is reused, so the component-only filter from the first pass is
                // reset before the search filters are added.
                iterator.SetState_FilterAll();
                iterator.AddFilter_CurrentPartPrimitives();

                TObjectSet set = GetObjectsSetToSearch();
                iterator.AddFilter_ObjectSet(ref set);

                foreach (IGraphicalObject graphicalObject in iterator.GetObjects<IGraphicalObject>())
                {
                    ReplaceMatchedObject(graphicalObject, document);
                }
            }
            finally
            {
                // Restore visibility of hidden parameters for all sch components (after search)
                foreach (var schComponent in schComponentsWithHiddenProperties)
                {
                    schComponent.SetState_ShowHiddenFields(false);
                }
            }
            MarkAllObjectsAsUnProcessed(document);
        }

        /// <summary>
        /// The checks run in a fixed order: abort first so nothing more is prompted after a cancel,
        /// and the confirmation prompt last so it only appears for real matches. The count goes up
        /// even when ReplaceTextInObject leaves the text unchanged.
        /// </summary>
        private void ReplaceMatchedObject(IGraphicalObject graphicalObject, ISchDocument document)
        {
            if (replaceAborted ||
                ObjectHasBeenProcessed(graphicalObject) ||
                !ObjectSatisfiesSelectionCriteria(graphicalObject) ||
                !ObjectSatisfiesMask(graphicalObject.GetState_TextForFindReplace()) ||
                !ConfirmReplace(graphicalObject))
            {
                return;
            }

            textReplaceCount++;
            ReplaceTextInObject(graphicalObject);

            // Produces text such as "<identifier> in <object type name> <location>" for the
            // message row.
            var location = graphicalObject.GetState_IdentifierString() + " in " + RtSchematicExt.GetStateStringObjectId[(int)graphicalObject.GetState_ObjectId()] + " " + graphicalObject.GetState_LocationString();
            var documentName = document.GetState_DocumentName();
            // The object's visible extent is grown by 5000000 on each side so the zoom shows some
            // surrounding context.
            var rect = new BrAllVisibleChildren(graphicalObject).Calculate();
            rect = GeometryUtils.InflateRect(rect, 5000000, 5000000);

            // Passes the window corners as Left/Bottom and Right/Top, which the zoom command in
            // the message uses to frame the object.
            var zoomInfo = $"FocusDoc={documentName}|Object=Window|Location.X={rect.Left}|Location.Y={rect.Bottom}|Corner.X={rect.Right}|Corner.Y={rect.Top}";
            msgManager?.Value?.AddMessage(MsgClassReplace + findReplaceData.SearchText, location, "Schematic", documentName, "SCH:Zoom", zoomInfo, 15, false, string.Empty, string.Empty);
        }

        /// <summary>
        /// Rewrites one object's text inside a StartModify and EndModify or AbortModify pair sent
        /// to the robot manager; with empty current text or an empty ReplaceText it returns before
        /// any notification and changes nothing.
        /// </summary>
        private void ReplaceTextInObject(IGraphicalObject graphicalObject)
        {
            string textForReplacement = graphicalObject.GetState_TextForFindReplace();
            if (string.IsNullOrEmpty(textForReplacement) || string.IsNullOrEmpty(findReplaceData.ReplaceText))
            {
                return;
            }

            var robotManager = IoCProvider.ResolveOptional<IRobotManager>();
            // Notify robot manager about "Start Modify" even if object is not actually modified
            robotManager?.SendMessage(graphicalObject, Consts.c_BroadCast, (ushort)ISCH_RobotInterface.RobotType.eRobotType_StartModify, Consts.c_NoEventData);

            if (GetChangedString(ref textForReplacement))
            {
                // Only a string that actually changed is written back, resized and repainted.
                graphicalObject.SetState_TextForFindReplace(textForReplacement);
                // SetState_TextForFindReplace does not resize objects like text frames, so invoke
                // a routine which resizes objects to reflect the changed text.
                graphicalObject.SetState_xSizeySize();
                graphicalObject.GraphicallyInvalidate();

                // Notify robot manager about "End Modify", actually object is modified
                robotManager?.SendMessage(graphicalObject, Consts.c_BroadCast, (ushort)ISCH_RobotInterface.RobotType.eRobotType_EndModify, Consts.c_NoEventData);

                // Flags the rewritten object so later visits during the same pass skip it, even if
                // its new text matches again.
                MarkObjectAsUnProcessed(graphicalObject);
            }
            else
            {
                // Notify robot manager about "Abort Modify" since object is not modified
                robotManager?.SendMessage(graphicalObject, Consts.c_BroadCast, (ushort)ISCH_RobotInterface.RobotType.eRobotType_AbortModify, Consts.c_NoEventData);
            }
        }

        /// <summary>
        /// Returns true only when the rewritten string differs ordinally from the original, and
        /// leaves the new value in changeString.
        /// </summary>
        private bool GetChangedString(ref string changeString)
        {
            string initialString = changeString;
            changeString = ModifyStringByControlString(changeString);
            return !string.Equals(initialString, changeString);
        }

        //  Modifies the string according to the rule of control string.
        private string ModifyStringByControlString(string changeString)
        {
            if (findReplaceData.ReplaceText.Contains('{') && findReplaceData.ReplaceText.Contains('}'))
            {
                // Each control string starts from the dialog's case setting, and a '!' in a group
                // can only switch case-insensitivity on.
                bool ignoreCaseCurrent = !findReplaceData.CaseSensitive;
                string controlString = findReplaceData.ReplaceText;
                while (GetControlExpression(ref controlString, ref ignoreCaseCurrent, out string searchFor, out string changeTo))
                {
                    ReplaceSubString(searchFor, changeTo, ref changeString, ignoreCaseCurrent);
                }
                return changeString;
            }

            if (string.IsNullOrEmpty(findReplaceData.SearchText))
            {
                return findReplaceData.ReplaceText;
            }
            ReplaceSubString(findReplaceData.SearchText, findReplaceData.ReplaceText, ref changeString, !findReplaceData.CaseSensitive);
            return changeString;
        }

        /// <summary>
        /// changeTo is a .NET replacement pattern, so sequences such as $1 refer to captured
        /// groups. Singleline lets the '.' that wildcards become also match line breaks.
        /// </summary>
        private void ReplaceSubString(string searchFor, string changeTo, ref string target, bool ignoreCase)
        {
            target = Regex.Replace(target, WildCardToRegular(searchFor), changeTo, ignoreCase ? RegexOptions.IgnoreCase | RegexOptions.Singleline : RegexOptions.Singleline);
        }

        // Ask user to confirm a replacement if PromptOnReplace option is enabled.
        private bool ConfirmReplace(IGraphicalObject graphicalObject)
        {
            // Without the prompt option, or when the object has no owner document, every match is
            // accepted.
            if (!findReplaceData.PromptOnReplace)
            {
                return true;
            }

            var doc = graphicalObject.GetOwnerDocumentExt();
            if (doc == null)
            {
                return true;
            }

            // Hackish way to de/activate document and open its view.
            client.ShowDocument(doc.ServerDocumentBasic());
            // Zoom on object being replaced.
            doc.GetState_ViewNotifier().Notify_ZoomOnBoundingRectangle(graphicalObject);

            // Cancel aborts the whole replace, Yes accepts, and any other result, such as No,
            // skips only this occurrence.
            switch (DXP.Utils.ConfirmNoYesCancel("Replace this occurrence of " + graphicalObject.GetState_Text()))
            {
                case TDialogResult.eCancel:
                    replaceAborted = true;
                    return false;
                case TDialogResult.eYes:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Collects hits for the current scope into textFoundObjects. On a fresh search the first
        /// hit becomes lastNavigated. The navigate dialog opens when NavigateAfterFind is set or a
        /// search is being continued, and it can update lastNavigated and set newSearch to ask the
        /// caller for another round.
        /// </summary>
        private void PerformTextFind(ISCH_DocumentInterface schDocument, bool searchInProgress, out bool newSearch)
        {
            textFoundCount = 0;
            newSearch = false;
            var textFoundObjects = new List<(IGraphicalObject, string)>();
            projectPhysicalDocuments = null;
            switch (findReplaceData.DocumentScope)
            {
                case TFindReplaceSheetScope.schFindReplaceAllOpenDocs:
                    PerformTextFindOnOpenDocuments(textFoundObjects);
                    break;
                case TFindReplaceSheetScope.schFindReplaceSelectedDocsOnly:
                    PerformTextFindOnProjectDocuments(schDocument, textFoundObjects);
                    break;
                case TFindReplaceSheetScope.schFindReplaceCurrentDocOnly:
                    // If the active view shows a physical sheet, hits are expanded only for that
                    // room of the current document; the view wrapper is released right after
                    // reading the sheet name.
                    using (var currentView = new ComWrapperExt<IServerDocumentView>(client.GetCurrentView(), client))
                    {
                        if (currentView.Value is ISCH_GraphicalViewInterface graphicalView && !string.IsNullOrEmpty(graphicalView.GetState_PhysicalSheetName()))
                        {
                            // The document name is matched there against each physical document's
                            // full path and the room name against the physical sheet name.
                            GetProjectPhysicalDocuments(schDocument.GetDocumentName(), graphicalView.GetState_PhysicalSheetName());
                        }
                    }
                    PerformTextFindOnDocument(schDocument.GetIData(), textFoundObjects);
                    break;
                case TFindReplaceSheetScope.schFindReplaceCurrentProjectAllDocs:
                    // Empty filters load every physical document in the focused project, so hits
                    // are reported per room across all sheets.
                    GetProjectPhysicalDocuments(string.Empty, string.Empty);
                    PerformTextFindOnProjectDocuments(schDocument, textFoundObjects);
                    break;
                default:
                    break;
            }

            // With no hits, lastNavigated stays as it was and no dialog opens.
            if (textFoundObjects.Count > 0)
            {
                var currentItem = textFoundObjects[0].Item1;
                if (!searchInProgress && currentItem != null)
                {
                    lastNavigated = GetNavigationId(currentItem);
                }
                if (findReplaceData.NavigateAfterFind || searchInProgress)
                {
                    findReplaceDialogs.RunTextFindNavigateDialog(this, findReplaceData.SearchText, new FoundObjects(textFoundObjects), ref lastNavigated, ref newSearch);
                }
            }
        }

        // Performs text search in physical documents of the sheet
        private void PerformTextFindOnProjectDocuments(ISCH_DocumentInterface schDocument, List<(IGraphicalObject, string)> foundObjects)
        {
            if (!(schDocument is IServerDocument currentDocument))
            {
                return;
            }

            IEnumerable<string> fileNames = DocumentUtils.GetListOfDocumentInProject("SCH", currentDocument.GetFileName(), workspace, client);
            foreach (var documentPath in fileNames)
            {
                // Opens closed project sheets by path so they are searched as well; the loop has
                // no abort check because find has no cancel state.
                var serverDoc = new ComWrapperExt<IServerDocument>(client.GetDocumentByPath(documentPath), client);
                if (serverDoc.Value == null)
                {
                    serverDoc = new ComWrapperExt<IServerDocument>(client.OpenDocument("SCH", documentPath), client);
                }
                if (serverDoc.Value is ISCH_DocumentInterface schDoc)
                {
                    PerformTextFindOnDocument(schDoc.GetIData(), foundObjects);
                }
                serverDoc.Dispose();
            }
            // After processing show back the current document.
            client.ShowDocument(currentDocument);
        }

        // Performs text search in the open sheets ("Open Documents")
        private void PerformTextFindOnOpenDocuments(List<(IGraphicalObject, string)> foundObjects)
        {
            var server = IoCProvider.Resolve<IServerModule>();
            IEnumerable<string> documentPaths = server.GetOpenSchDocumentsFilePaths();
            foreach (var documentPath in documentPaths)
            {
                using var serverDoc = new ComWrapperExt<IServerDocument>(client.GetDocumentByPath(documentPath), client);
                if (serverDoc.Value is ISCH_DocumentInterface schDoc)
                {
                    PerformTextFindOnDocument(schDoc.GetIData(), foundObjects);
                }
            }
        }

        /// <summary>
        /// Net-identifier scope searches net identifier objects, component scope searches only
        /// components, and any other scope searches all spatial objects.
        /// </summary>
        private TObjectSet GetObjectsSetToSearch()
        {
            switch (findReplaceData.IdentifierScope)
            {
                case TFindReplaceIdentifierScope.schFindReplaceNetIdentifiers:
                    return new TObjectSet(RtSchematicExt.NetIdentifierObjectsSet.ToArray());
                case TFindReplaceIdentifierScope.schFindReplaceComponents:
                    return new TObjectSet(TObjectId.eSchComponent);
                default:
                    return new TObjectSet(RtSchematicExt.SpatialObjectsSet.ToArray());
            }
        }

        // Text search in single document
        private void PerformTextFindOnDocument(ISchDocument document, List<(IGraphicalObject, string)> foundObjects)
        {
            // Make hidden parameters visible for all parts of sch components (before search).
            var schComponentsWithHiddenProperties = new List<ISchComponent>();
            try
            {
                DocumentNameInstance documentNameInstance = null;
                // A non-null map, even an empty one, builds a DocumentNameInstance, so objects are
                // then matched against per-room texts instead of their own text.
                if (projectPhysicalDocuments != null)
                {
                    documentNameInstance = new DocumentNameInstance();
                    BuildDocumentNameInstance(document.ServerDocument(), documentNameInstance);
                }
                var iterator = new SchIterator(document, TLookupDepth.eLookIn, TObjectId.eSchComponent);
                foreach (ISchComponent schComponent in iterator.GetObjects<ISchComponent>())
                {
                    if (!schComponent.GetState_ShowHiddenFields())
                    {
                        schComponentsWithHiddenProperties.Add(schComponent);
                        schComponent.SetState_ShowHiddenFields(true);
                    }
                }

                var listOfObjectsOnDocument = new List<IGraphicalObject>();

                iterator.SetState_FilterAll();
                iterator.AddFilter_CurrentPartPrimitives();

                TObjectSet set = GetObjectsSetToSearch();
                iterator.AddFilter_ObjectSet(ref set);

                foreach (IGraphicalObject graphicalObject in iterator.GetObjects<IGraphicalObject>())
                {
                    // Null means the object's own text is tested; otherwise each (room, text) pair
                    // is tested separately.
                    List<(string, string)> nameInstanceList = null;
                    if (documentNameInstance != null)
                    {
                        documentNameInstance.GetNameInstance(graphicalObject, out nameInstanceList);
                    }
                    FindMatchedObjects(graphicalObject, document.GetState_DocumentName(), nameInstanceList, foundObjects, listOfObjectsOnDocument);
                }
                MaskObjects(document, listOfObjectsOnDocument);
            }
            finally
            {
                // Restore visibility of hidden parameters for all sch components (after search).
                foreach (var schComponent in schComponentsWithHiddenProperties)
                {
                    schComponent.SetState_ShowHiddenFields(false);
                }
            }
        }

        /// <summary>
        /// When MaskMatching is on, the whole document is dimmed and the matched objects are
        /// undimmed. If there are no matches, the document stays fully dimmed and no zoom happens.
        /// </summary>
        private void MaskObjects(ISchDocument document, List<IGraphicalObject> objects)
        {
            if (!findReplaceData.MaskMatching)
            {
                return;
            }

            document.SetState_Dimmed(true);
            if (objects.Count == 0)
            {
                return;
            }

            // A document without a server document is only undimmed, with no zoom.
            if (document.ServerDocument() == null)
            {
                foreach (var graphicalObject in objects)
                {
                    graphicalObject.SetState_Dimmed(false);
                }
            }
            else
            {
                // The rectangle starts as the DefaultMaxMinRect marker; objects whose extent
                // equals that marker add nothing, and if none contribute, no zoom is issued.
                var rect = RtSchematicExt.DefaultMaxMinRect;
                foreach (var graphicalObject in objects)
                {
                    graphicalObject.SetState_Dimmed(false);
                    var rct = new BrAllVisibleChildren(graphicalObject).Calculate();
                    if (!GeometryUtils.RectangleEqualRectangle(rct, RtSchematicExt.DefaultMaxMinRect))
                    {
                        rect = GeometryUtils.EnclosingRectangle(rct, rect);
                    }
                }
                HighlightUtils.CorrectWithNavigationZoomPrecision(document, ref rect);
                if (!GeometryUtils.RectangleEqualRectangle(rect, RtSchematicExt.DefaultMaxMinRect))
                {
                    GeometryUtils.ClipZoomRect(ref rect, 500, 300);

                    document.GetState_ViewNotifier().Notify_ZoomOnRectangle(rect);
                }
            }
        }

        /// <summary>
        /// Adds hits for one object after the selection check. Without per-room texts, a document
        /// listed in projectPhysicalDocuments yields one hit per room for a single match, so a
        /// sheet with three rooms counts three; otherwise one hit with an empty room name. With
        /// per-room texts, each room whose text matches adds its own hit.
        /// </summary>
        private void FindMatchedObjects(IGraphicalObject graphicalObject, string documentName, IReadOnlyCollection<(string, string)> nameInstance, List<(IGraphicalObject, string)> foundObjects, List<IGraphicalObject> foundOnDocument)
        {
            if (!ObjectSatisfiesSelectionCriteria(graphicalObject))
            {
                return;
            }
            if (nameInstance == null)
            {
                if (!ObjectSatisfiesMask(graphicalObject.GetState_TextForFindReplace()))
                {
                    return;
                }
                if (projectPhysicalDocuments != null && projectPhysicalDocuments.TryGetValue(documentName, out var physicalDocuments))
                {
                    foreach (var physicalDocName in physicalDocuments.Keys)
                    {
                        AddTextFound(graphicalObject, documentName, physicalDocName, foundObjects);
                        // The same object can be added more than once, once per room, which only
                        // repeats the same undimming in MaskObjects.
                        foundOnDocument.Add(graphicalObject);
                    }
                }
                else
                {
                    AddTextFound(graphicalObject, documentName, string.Empty, foundObjects);
                    foundOnDocument.Add(graphicalObject);
                }
            }
            else
            {
                foreach (var (physicalDocName, textForFindReplace) in nameInstance)
                {
                    if (ObjectSatisfiesMask(textForFindReplace))
                    {
                        AddTextFound(graphicalObject, documentName, physicalDocName, foundObjects);
                        foundOnDocument.Add(graphicalObject);
                    }
                }
            }
        }

        /// <summary>
        /// Records a hit with its room, increments the count, and posts a message whose zoom
        /// command includes PhysicalDocumentName so the right room can be focused.
        /// </summary>
        private void AddTextFound(IGraphicalObject graphicalObject, string documentName, string physicalDocName, List<(IGraphicalObject, string)> foundObjects)
        {
            foundObjects.Add((graphicalObject, physicalDocName));
            ++textFoundCount;

            var location = $"{graphicalObject.GetState_IdentifierString()} in {RtSchematicExt.GetStateStringObjectId[(int)graphicalObject.GetState_ObjectId()]} {graphicalObject.GetState_LocationString()}";
            var rect = new BrAllVisibleChildren(graphicalObject).Calculate();
            rect = GeometryUtils.InflateRect(rect, 5000000, 5000000);

            var zoomInfo = $"FocusDoc={documentName}|Object=Window|Location.X={rect.Left}|Location.Y={rect.Bottom}|Corner.X={rect.Right}|Corner.Y={rect.Top}|PhysicalDocumentName={physicalDocName}";
            msgManager?.Value?.AddMessage(MsgClassFind + findReplaceData.SearchText, location, "Schematic", documentName, "SCH:ZOOM", zoomInfo, 15, false, string.Empty, string.Empty);
        }

        // Convert wild card to regular expression
        private string WildCardToRegular(string text)
        {
            if (findReplaceData.IsRegEx)
            {
                return text;
            }
            // Any symbol but "*" and "?" is escaped to literal regex so magic letters
            // like \w and \s are also treated literally.
            // Wildcards are converted to regexp: ? to ".", * to ".*?".
            var res = Regex.Escape(text).Replace("\\?", ".").Replace("\\*", ".*?");
            return findReplaceData.WholeWordOnly ? $"^{res}$" : res;
        }

        /// <summary>
        /// In regex mode the pattern may match anywhere unless the user anchors it. In wildcard
        /// mode the mask must cover the whole text, so without WholeWordOnly it is wrapped in '*':
        /// "R1" becomes "*R1*", and an empty mask becomes "*", which matches everything.
        /// </summary>
        private bool ObjectSatisfiesMask(string text)
        {
            if (findReplaceData.IsRegEx)
            {
                return Regex.IsMatch(text, WildCardToRegular(findReplaceData.SearchText), findReplaceData.CaseSensitive ? RegexOptions.Singleline : RegexOptions.IgnoreCase | RegexOptions.Singleline);
            }
            // A null search text is treated as empty.
            var mask = findReplaceData.SearchText ?? string.Empty;

            if (!findReplaceData.WholeWordOnly)
            {
                if (string.IsNullOrEmpty(mask))
                {
                    mask = "*";
                }
                else
                {
                    if (mask.Last() != '*')
                    {
                        mask += "*";
                    }
                    if (mask[0] != '*')
                    {
                        mask = "*" + mask;
                    }
                }
            }

            if (!findReplaceData.CaseSensitive)
            {
                // Case-insensitive wildcard matching upper-cases both sides with the invariant
                // culture, which keeps the result independent of the user's locale.
                text = text.ToUpper(CultureInfo.InvariantCulture);
                mask = mask.ToUpper(CultureInfo.InvariantCulture);
            }
            return wildCardChecker.CheckAgainstWildCard(mask, text);
        }

        /// <summary>
        /// None accepts every object, the selected-only and unselected-only criteria require the
        /// matching selection state, and any other criteria value rejects the object.
        /// </summary>
        private bool ObjectSatisfiesSelectionCriteria(IGraphicalObject graphicalObject)
        {
            if (((findReplaceData.SelectionCriteria == TFindReplaceSelectionCriteria.schFindReplaceSelectedObjectsOnly) && graphicalObject.GetState_Selection()) ||
                ((findReplaceData.SelectionCriteria == TFindReplaceSelectionCriteria.schFindReplaceUnselectedObjectsOnly) && !graphicalObject.GetState_Selection()) ||
                (findReplaceData.SelectionCriteria == TFindReplaceSelectionCriteria.schFindReplaceNone))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds, in the logical document's own order, the physical documents whose room names
        /// appear in its projectPhysicalDocuments entry; nothing is added when the map is null, the
        /// document is not logical, or its name is not a key.
        /// </summary>
        private void GetPhysicalDocuments(ISCH_DocumentInterface serverDocument, List<IDocument> documents)
        {
            if (projectPhysicalDocuments == null || !(serverDocument is ILogicalDocument logicalDoc) ||
                !projectPhysicalDocuments.TryGetValue(serverDocument.GetDocumentName(), out var project))
            {
                return;
            }
            var physicalDocCount = logicalDoc.GetPhysicalDocumentCount();
            for (var index = 0; index < physicalDocCount; index++)
            {
                string physicalDocName = logicalDoc.GetPhysicalDocuments(index);
                if (project.TryGetValue(physicalDocName, out var doc))
                {
                    documents.Add(doc);
                }
            }
        }

        /// <summary>
        /// Gathers per-room values of designators, net labels, ports and parameters from the
        /// physical documents, which GetNameInstance later returns for each object.
        /// </summary>
        private void BuildDocumentNameInstance(ISCH_DocumentInterface serverDocument, DocumentNameInstance documentNameInstance)
        {
            var physicalDocuments = new List<IDocument>();
            GetPhysicalDocuments(serverDocument, physicalDocuments);

            documentNameInstance.AddComponentDesignators(physicalDocuments);
            documentNameInstance.AddNetLabels(physicalDocuments);
            documentNameInstance.AddPorts(physicalDocuments);
            documentNameInstance.AddParameters(physicalDocuments);
        }
        
        /// <summary>
        /// Rebuilds projectPhysicalDocuments from the focused project, keeping physical documents
        /// whose full path and room match the filters, where an empty filter matches all. For
        /// example, a sheet with rooms CH1 and CH2 gives one path key holding CH1 and CH2. With no
        /// focused project the map stays empty, not null.
        /// </summary>
        private void GetProjectPhysicalDocuments(string docName, string physicalSheetName)
        {
            projectPhysicalDocuments = new Dictionary<string, Dictionary<string, IDocument>>(StringComparer.OrdinalIgnoreCase);
            using (var project = new ComWrapperExt<IProject>(workspace.DM_FocusedProject(), workspace))
            {
                if (project.Value == null)
                {
                    return;
                }
                // Retrieve all physical docs for a logical document
                var projPhysicalDocCount = project.Value.DM_PhysicalDocumentCount();
                for (var projIndex = 0; projIndex < projPhysicalDocCount; projIndex++)
                {
                    IDocument iPhysicalDoc = project.Value.DM_PhysicalDocuments(projIndex);
                    string docPath = iPhysicalDoc.DM_FullPath();
                    string room = iPhysicalDoc.DM_PhysicalRoomName();
                    if (!(string.IsNullOrEmpty(docName) || docName.Equals(docPath, StringComparison.OrdinalIgnoreCase)) ||
                        !(string.IsNullOrEmpty(physicalSheetName) || physicalSheetName.Equals(room, StringComparison.OrdinalIgnoreCase)))
                    {
                        continue;
                    }

                    if (!projectPhysicalDocuments.TryGetValue(docPath, out var physicalDocuments))
                    {
                        physicalDocuments = new Dictionary<string, IDocument>(StringComparer.OrdinalIgnoreCase);
                        projectPhysicalDocuments.Add(docPath, physicalDocuments);
                    }
                    physicalDocuments.Add(room, iPhysicalDoc);
                }
            }
        }

        #region IFindReplaceAsync

        /// <summary>
        /// Repeats the last find entry point with the stored document and parameters; it does
        /// nothing if no find has run yet.
        /// </summary>
        public void PerformNewSearch()
        {
            switch (lastFindState)
            {
                case LastFindState.TextFind:
                    DoTextFind(lastSchDocument, lastParameters);
                    break;
                case LastFindState.ComponentFind:
                    DoComponentFind(lastSchDocument, lastParameters);
                    break;
                case LastFindState.FindNextText:
                    DoFindNextText(lastSchDocument, lastParameters);
                    break;
            }
        }

        #endregion
    }
}
