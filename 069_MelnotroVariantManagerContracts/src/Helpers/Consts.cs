/*
 * String constants for the server and panel names, the document kind and file extension, a binary
 * file type, and command names.
 */
namespace Melnotro.VariantManager.Contracts.Helpers
{
    public class Consts
    {
        /// <summary>
        /// ServerName and DocKind hold the same text but are separate constants, so changing one
        /// leaves the other as it is.
        /// </summary>
        public const string ServerName = "VariantManager";
        public const string ServerIdentity = "VM";
        public const string ServerPanelView = "VariantManagerPanelView";

        public const string DocKind = "VariantManager";
        /// <summary>
        /// Includes the leading dot, so it can be joined straight onto a base file name.
        /// </summary>
        public const string RegularDocExtension = ".vm";
        
        public const string BinaryFileType = "BINARY";

        /// <summary>
        /// Names of the open, save and save-to-file commands.
        /// </summary>
        public static class CommandProxyManagerCommands
        {
            public const string OpenManagerDocumentCommand = "OpenVariantManagerDocument";
            public const string SaveCommand = "SaveVariantsToProject";
            public const string SaveToFileCommand = "SaveVariantsToFile";
        }

        public static class GlobalCommand
        {
            // Command Names
            public const string UndoCommand = "Undo";
            public const string RedoCommand = "Redo";
        }
    }
}
