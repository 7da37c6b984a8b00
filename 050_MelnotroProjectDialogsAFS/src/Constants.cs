/*
 * Maps folder-type GUID strings to FolderType values, using case-insensitive lookup so GUIDs match
 * whether written in upper or lower case.
 */
using System;
using System.Collections.Generic;
using Melnotro.ProjectDialogs.Interfaces.Enums;

namespace Melnotro.ProjectDialogs.AFS
{
    internal class Constants
    {
        public static IReadOnlyDictionary<string, FolderType> FolderTypes { get; } = new Dictionary<string, FolderType>(StringComparer.OrdinalIgnoreCase)
                                                                                     {
                                                                                         { "28E8A24F-56A4-4384-93B1-BEC0FB2687AD", FolderType.Storage },
                                                                                         { "9A7DAAEA-CA99-43D5-B8B4-FCAB074F82AD", FolderType.Library },
                                                                                         { "7676A6A2-E325-4EA2-A627-200B29ED7DB5", FolderType.Project }
                                                                                     };
    }
}
