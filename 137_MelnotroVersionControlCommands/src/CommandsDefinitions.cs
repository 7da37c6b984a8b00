/*
 * Holds the string names of version control commands, plus the parameter keys and values that
 * ParameterParser looks up in its pipe-separated Key=Value strings; the nested classes group
 * action names, compare modes and parameter keys.
 */
namespace Melnotro.VersionControl.Commands
{
    public static class CommandsDefinitions
    {
        public const string VersionControl = "VersionControl";
        public const string CheckOut = "CheckOut";
        public const string Open = "Open";
        public const string Delete = "Delete";
        public const string Rename = "Rename";
        public const string Copy = "Copy";
        public const string Paste = "Paste";
        public const string DeleteFolder = "DeleteFolder";
        public const string RenameFolder = "RenameFolder";
        public const string CompareHistory = "CompareHistory";
        public const string ShowExplorer = "ShowExplorer";
        public const string ShowHistory = "ShowHistory";
        public const string Refresh = "Refresh";
        public const string NewFolder = "NewFolder";
        public const string LocalRevert = "LocalRevert";
        public const string ShowAutobackups = "ShowAutobackups";
        public const string ToggleExplorerView = "ToggleExplorerView";
        public const string LabelVersion = "LabelVersion";
        public const string DeleteVersion = "DeleteVersion";
        public const string OpenVersion = "OpenVersion";
        public const string CompareRevisions = "CompareRevisions";
        public const string OpenRevision = "OpenRevision";
        public const string DeleteHistory = "DeleteHistory";
        public const string HideNotInProject = "HideNotInProject";
        public const string CompareFiles = "CompareFiles";
        public const string AddProjectUrl = "AddProject_URL";
        public const string RevertToRevisionUrl = "RevertToRevision_URL";

        /// <summary>
        /// ParameterParser tests this action only when Action did not parse to a TVcsCommand, so it
        /// is matched whole, without the cmd prefix.
        /// </summary>
        public static class Actions
        {
            public const string CheckoutSVNDBLIBWorkingFolders = "CheckoutSVNDBLIBWorkingFolders";
        }

        /// <summary>
        /// Compared case-insensitively, and honoured only when the parsed command is cmdCompare.
        /// </summary>
        public static class CompareMode
        {
            public const string PCBCopper = "PCBCopper";
        }

        public static class Parameters
        {
            /// <summary>
            /// Keys are matched case-insensitively against the text before the '=' in each segment.
            /// </summary>
            public const string ObjectKind = "ObjectKind";
            public const string Action = "Action";
            public const string Mode = "Mode";
            public const string DocumentPath = "DocumentPath";
            /// <summary>
            /// Not a key: it is put in front of the Action value before enum parsing, so
            /// Action=Open becomes cmdOpen.
            /// </summary>
            public const string CommandPrefix = "cmd";
            public const string TestConnection = "TestConnection";
            public const string SilentMode = "SilentMode";
            public const string ProjectGUID = "ProjectGUID";
        }
    }
}
