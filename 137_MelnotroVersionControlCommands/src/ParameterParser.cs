/*
 * Turns pipe-separated Key=Value strings into IVcsCommandData. GetVcsCommandData requires VCS to
 * be enabled, parses Action into a TVcsCommand and reads the flag and path keys. ObjectKind then
 * picks one TryAssign helper, which fills the project, VCS project and file names from the
 * workspace or the storage manager selection; if that helper returns false, the whole result is
 * null. GetVcsAddProjectCommandData finds an open project by GUID and builds an add command, while
 * ParseUrlParameters handles URL query strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Melnotro.Controls.Wpf;
using Melnotro.VersionControl.Contracts.Interfaces;
using Melnotro.VersionControl.Contracts.IoC;
using Melnotro.VersionControl.Contracts.Models;
using RT_ClientServerInterface;
using RT_VCSFileNames;
using RT_VcsInterfaces;

namespace Melnotro.VersionControl.Commands
{
    public class ParameterParser : IParameterParser
    {
        /// <summary>
        /// Open and History count as project-style: for document and panel targets they act on the
        /// project file, not on the document or the selection.
        /// </summary>
        private static readonly TVcsCommand[] styleCommands = new[] { TVcsCommand.cmdOpen, TVcsCommand.cmdHistory };
        /// <summary>
        /// Captures each key=value pair after a '?' or '&amp;', so '?a=1&amp;b=2' yields a→1 and
        /// b→2; 'c=' with an empty value does not match.
        /// </summary>
        private static readonly Regex UrlQueryParametersParser = new Regex(@"(?<=[?&])(?<key>[^&\n]+)=(?<value>[^&\n]+)");

        public const char ParameterSplitter = '|';
        public const char KeyValueSplitter = '=';

        private readonly IVcsFileNamesFactory fileNamesFactory;
        private readonly IVcsCommandService commandService;

        private IDXPWorkSpace workspace;
        private IVcsPreferences vcsPreferences;

        public ParameterParser(IDXPWorkSpace workspace, IVcsPreferences vcsPreferences, IVcsFileNamesFactory fileNamesFactory,
            IVcsCommandService commandService)
        {
            this.workspace = workspace;
            this.vcsPreferences = vcsPreferences;
            this.fileNamesFactory = fileNamesFactory;
            this.commandService = commandService;
        }

        /// <summary>
        /// Deserializes the command data from the parameters
        /// </summary>
        /// <param name="parameters">Ex: "ObjectKind=DocumentPath|DocumentPath=|Action=View|"</param>
        public IVcsCommandData GetVcsCommandData(string parameters)
        {
            // Check if vcs is enabled otherwise no description or button is shown
            if (!vcsPreferences.IsVcsEnabled())
                return null;

            var data = new VcsCommandData();

            // Action is prefixed with 'cmd' and parsed ignoring case, so Action=open gives
            // cmdOpen; a missing or unknown action gives cmdNone.
            data.Command = GetVcsCommand(parameters);
            // Mode is consulted only for cmdCompare, so Mode=PCBCopper with any other action
            // leaves the flag false.
            data.IsCopperCompareMode = data.Command == TVcsCommand.cmdCompare && IsCopperCompareMode(parameters);

            // The checkout action has no TVcsCommand counterpart, so it is tested only when Action
            // did not parse.
            if (data.Command == TVcsCommand.cmdNone)
            {
                string actionValue;
                data.IsCheckoutSVNDBLIBWorkingFolders =
                    TryGetParameterValue(parameters, CommandsDefinitions.Parameters.Action, out actionValue) &&
                    CommandsDefinitions.Actions.CheckoutSVNDBLIBWorkingFolders.Equals(actionValue,
                        StringComparison.CurrentCultureIgnoreCase);
            }

            string testConnectionParameterValue;
            // True only when the key exists and its value parses as a true bool, e.g. 'True' or
            // 'true'; '1' gives false.
            data.TestConnection = TryGetParameterValue(parameters, CommandsDefinitions.Parameters.TestConnection,
                out testConnectionParameterValue) && bool.TryParse(testConnectionParameterValue, out var testConnection) && testConnection;

            string silentModeParameterValue;
            data.SilentMode = TryGetParameterValue(parameters, CommandsDefinitions.Parameters.SilentMode,
                out silentModeParameterValue) && bool.TryParse(silentModeParameterValue, out var silentMode) && silentMode;

            string documentPathvalue;
            // 'DocumentPath=' stays an empty string rather than null; the document handler treats
            // both alike and falls back to the focused document.
            data.DocumentPath = TryGetParameterValue(parameters, CommandsDefinitions.Parameters.DocumentPath, out documentPathvalue)
                ? documentPathvalue
                : null;

            var target = GetOperationTarget(parameters);

            var isTargetCreated = false;
            switch (target)
            {
                // The project path comes from the DocumentPath key; if it is absent or empty, the
                // focused project is used.
                case OperationTarget.Project:
                    var projectPath = GetProjectPath(parameters);
                    isTargetCreated = TryAssignProjectData(data, projectPath);
                    break;

                case OperationTarget.FocusedProject:
                    isTargetCreated = TryAssignProjectData(data, string.Empty);
                    break;

                case OperationTarget.FocusedDocument:
                // Both kinds share one handler, which takes the document from DocumentPath when
                // set and otherwise uses the focused document, whichever kind was given.
                case OperationTarget.Document:
                    isTargetCreated = TryAssignDocumentData(data);
                    break;

                case OperationTarget.PanelDocument:
                    isTargetCreated = TryAssignPanelData(data);
                    break;

                case OperationTarget.Folder:
                    isTargetCreated = TryAssignFolderData(data);
                    break;

                // With no ObjectKind, the request succeeds only for the checkout action, which
                // needs no target object.
                case OperationTarget.Unspecified:
                    isTargetCreated = data.IsCheckoutSVNDBLIBWorkingFolders;
                    break;
                // Reached by numeric ObjectKind values outside the enum, since Enum.TryParse
                // accepts numbers such as '99'.
                default:
                    isTargetCreated = false;
                    break;
            }

            if (!isTargetCreated)
                return null;

            return data;
        }

        public IVcsCommandData GetVcsAddProjectCommandData(string parameters)
        {
            // Check if vcs is enabled otherwise no description or button is shown
            if (!vcsPreferences.IsVcsEnabled())
                return null;

            var projectGuidStr = string.Empty;
            // A missing or empty ProjectGUID, or a malformed segment before it, throws instead of
            // returning null.
            if (!TryGetParameterValue(parameters, CommandsDefinitions.Parameters.ProjectGUID, out projectGuidStr) ||
                string.IsNullOrEmpty(projectGuidStr))
            {
                throw new ArgumentException("ProjectGUID parameter is not provided or the syntax is incorrect.");
            }

            var project = GetProjectByGUID(projectGuidStr);

            if (project == null)
            {
                // The GUID matched no open project, so the user is warned and no command is
                // produced.
                MessageBox.ShowWarning("Please open the project to perform this action", "Warning");
                return null;
            }

            // A project whose VCS object is an IVcsProject counts as already versioned, so no add
            // command is built.
            if (project.DM_GetVCSProject() is IVcsProject)
                // Project is already under VCS
                return null;

            var url = new VcsCommandData
            {
                Command = TVcsCommand.cmdAdd,
                FileNames = fileNamesFactory.CreateFromSingleFileName(project.DM_ProjectFullPath())
            };
            return url;
        }

        private bool TryAssignFolderData(IVcsCommandData data)
        {
            // Folders come from the storage manager selection, not from the parameters; a null or
            // empty selection fails the target.
            data.FileNames = commandService.StorageManagerCommandProxy.GetSelectedFolders();
            if (!IsFileNamesObjectValid(data.FileNames))
                return false;

            // Assigned without a null check, so the folder target can succeed with no VCS project;
            // Project is not set here.
            data.VcsProject = commandService.StorageManagerCommandProxy.GetFocusedVcsProject();

            return true;
        }

        private bool TryAssignPanelData(IVcsCommandData data)
        {
            data.VcsProject = commandService.StorageManagerCommandProxy.GetFocusedVcsProject();
            // For commands that work with folders 
            // or operate on project level it is not important what is selected at the moment, 
            // we use focused project vcs + project path

            bool isTargetCreated;
            // Project-style commands prefer the focused VCS project's project and fall back to the
            // workspace's focused project.
            if (IsProjectStyleCommand(data.Command))
            {
                var project = data.VcsProject == null ? workspace.DM_FocusedProject() : data.VcsProject.GetProject();
                data.Project = project;
                if (project != null)
                    data.FileNames = fileNamesFactory.CreateFromSingleFileName(project.DM_ProjectFullPath());

                // Succeeds even when no project was found; FileNames is then left unassigned.
                isTargetCreated = true;
            }
            else
            {
                // Handle more complex commands (not group of style commands)
                data.FileNames = commandService.StorageManagerCommandProxy.GetSelectedObjects();

                // Other commands act on the selected objects and need at least one.
                isTargetCreated = IsFileNamesObjectValid(data.FileNames);
            }

            return isTargetCreated;
        }

        private bool TryAssignDocumentData(IVcsCommandData data)
        {
            // If no document results from either lookup, the target fails.
            var document = string.IsNullOrEmpty(data.DocumentPath)
                ? workspace.DM_FocusedDocument()
                : workspace.DM_GetDocumentFromPath(data.DocumentPath);

            if (document == null)
                return false;

            var project = document.DM_Project();

            // Project is stored even when null; the target then fails before VcsProject or
            // FileNames are set.
            data.Project = project;

            if (project == null)
                return false;

            // Common case
            data.VcsProject = project.DM_GetVCSProject() as IVcsProject;

            // SVNDB workaround
            if (data.VcsProject == null)
                data.VcsProject =
                    Container.Resolve<IVcsCommandService>().SvnDbLibCommandHandler.SVNDblibDoc_GetSVNDbLibVCSProject(
                        document.DM_FullPath());

            // Project-style commands address the owning project's file, so History on a document
            // targets the project path instead.
            var filePath = IsProjectStyleCommand(data.Command) ? document.DM_Project().DM_ProjectFullPath() : document.DM_FullPath();

            data.FileNames = fileNamesFactory.CreateFromSingleFileName(filePath);

            return true;
        }

        private bool TryAssignProjectData(IVcsCommandData data, string projectPath)
        {
            // An empty path selects the focused project, which is how the FocusedProject target
            // reaches this branch.
            var project = string.IsNullOrEmpty(projectPath) ? workspace.DM_FocusedProject() : workspace.DM_GetProjectFromPath(projectPath);

            data.Project = project;

            if (project == null) return false;

            // VcsProject is null when the project's VCS object is not an IVcsProject, yet the
            // target still succeeds.
            data.VcsProject = project.DM_GetVCSProject() as IVcsProject;

            data.FileNames = fileNamesFactory.CreateFromSingleFileName(project.DM_ProjectFullPath());
            return true;
        }

        private bool IsProjectStyleCommand(TVcsCommand command)
        {
            return styleCommands.Contains(command);
        }

        private TVcsCommand GetVcsCommand(string parameters)
        {
            string actionStr;
            TVcsCommand command;
            if (TryGetParameterValue(parameters, CommandsDefinitions.Parameters.Action, out actionStr) &&
                Enum.TryParse(CommandsDefinitions.Parameters.CommandPrefix + actionStr, true, out command))
            {
                return command;
            }

            return TVcsCommand.cmdNone;
        }

        private OperationTarget GetOperationTarget(string parameters)
        {
            string targetStr;
            OperationTarget target;
            // Parsing ignores case, so ObjectKind=folder maps to Folder; numeric strings also
            // parse, e.g. '3' gives FocusedDocument.
            if (TryGetParameterValue(parameters, CommandsDefinitions.Parameters.ObjectKind, out targetStr) &&
                Enum.TryParse(targetStr, true, out target))
            {
                return target;
            }

            return OperationTarget.Unspecified;
        }

        private string GetProjectPath(string parameters)
        {
            string projectPathstr;
            // Project paths travel in the DocumentPath key; when it is absent, the empty result
            // selects the focused project.
            if (TryGetParameterValue(parameters, CommandsDefinitions.Parameters.DocumentPath, out projectPathstr))
                return projectPathstr;

            return string.Empty;
        }

        /// <summary>
        /// Tries get parameter from generic parameters string
        /// </summary>
        /// <param name="parameters"> 
        /// Parameters string that concat of ParameterSplitter symbol and KeyValueSplitter symbol.
        /// Ex: "ObjectKind=DocumentPath|DocumentPath=|Action=View"
        /// </param>
        /// <param name="parameterKey">
        /// Key name
        /// </param>
        public bool TryGetParameterValue(string parameters, string parameterKey, out string parameterValue)
        {
            // Segments are scanned in order and the first key match wins; a null parameters string
            // throws on Split.
            foreach (var keyValueStr in parameters.Split(ParameterSplitter))
            {
                var keyValuePair = keyValueStr.Split(KeyValueSplitter);
                // Any segment without exactly one '=' ends the search with false, even if the key
                // comes later: looking up C in 'A=1|B|C=2' fails. An empty segment from a trailing
                // '|' counts too, but only after the earlier keys have been checked.
                if (keyValuePair.Length != 2)
                {
                    parameterValue = null;
                    return false;
                }

                // 'DocumentPath=' yields an empty string as the value, not a failure.
                if (keyValuePair.First().Equals(parameterKey, StringComparison.CurrentCultureIgnoreCase))
                {
                    parameterValue = keyValuePair.Last();
                    return true;
                }
            }

            parameterValue = null;
            return false;
        }

        public IDictionary<string, string> ParseUrlParameters(string parametersStr)
        {
            // Unescaping runs before matching, so an encoded %26 becomes a real '&' and splits a
            // value in two.
            parametersStr = Uri.UnescapeDataString(parametersStr);
            // Keys here are case-sensitive, and a key that appears twice makes ToDictionary throw
            // ArgumentException.
            return UrlQueryParametersParser.Matches(parametersStr).Cast<Match>()
                .ToDictionary(m => m.Groups["key"].Value, m => m.Groups["value"].Value);
        }

        private bool IsFileNamesObjectValid(IVcsFileNames fileNames)
        {
            return fileNames != null && fileNames.GetCount() > 0;
        }

        /// <summary>
        /// Checks if the comparison must be performed in the PCBCopper mode
        /// </summary>
        private bool IsCopperCompareMode(string parameters)
        {
            string modeStr;
            return TryGetParameterValue(parameters, CommandsDefinitions.Parameters.Mode, out modeStr) &&
                   CommandsDefinitions.CompareMode.PCBCopper.Equals(modeStr, StringComparison.CurrentCultureIgnoreCase);
        }

        private IDXPProject GetProjectByGUID(string projectGuid)
        {
            // Scans the open projects in order, skipping any with an empty managed GUID; the first
            // case-insensitive match wins.
            for (var i = 0; i < workspace.DM_ProjectCount(); i++)
            {
                var project = workspace.DM_Projects(i);
                if (project.DM_ManagedProjectGUID() != string.Empty && string.Equals(project.DM_ManagedProjectGUID(), projectGuid,
                    StringComparison.OrdinalIgnoreCase))
                    return project;
            }

            return null;
        }
    }
}
