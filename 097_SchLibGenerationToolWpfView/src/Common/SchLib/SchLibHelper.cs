using System;
using System.IO;
using RT_ClientServerInterface;

namespace SchLibGenerationTool.Common.SchLib
{
    public static class SchLibHelper
    {
        private const string SchLibKind = "SCHLIB";

        /// <summary>
        /// A schematic library document, whatever the case of its kind.
        /// </summary>
        public static bool IsSchLib(IServerDocument document)
        {
            return document != null && string.Equals(document.GetKind(), SchLibKind, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A library edited from a server item has no file of its own on disk.
        /// </summary>
        public static bool IsFilelessEditing(IServerDocument document)
        {
            var fileName = document.GetFileName();
            return string.IsNullOrEmpty(fileName) || !File.Exists(fileName);
        }
    }
}
