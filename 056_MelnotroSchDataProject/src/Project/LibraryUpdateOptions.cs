/*
 * Stores update options in two levels, first by library key and then by design item id, both
 * compared ignoring case. Adding creates a library's inner map on first use. Lookup rebuilds the
 * same key from its parts and walks both levels.
 */
using Melnotro.Sch.Data.Project.Interfaces;
using System;
using System.Collections.Generic;

namespace Melnotro.Sch.Data.Project.Project
{
    public class LibraryUpdateOptions : ILibraryUpdateOptions
    {
        private readonly Dictionary<FullLibraryIdentifier, Dictionary<string, LibraryUpdateOption>> libraryUpdateOptionsMap =
            new Dictionary<FullLibraryIdentifier, Dictionary<string, LibraryUpdateOption>>();

        public bool TryGetLibraryUpdateOption(
            RT_Library.TLibIdentifierKind libIdentifierKind,
            string libraryIdentifier,
            string designItemId,
            out LibraryUpdateOption libraryUpdateOption)
        {
            FullLibraryIdentifier fullLibraryIdentifier = new FullLibraryIdentifier(libIdentifierKind, libraryIdentifier);
            // Both levels must hit. An unknown kind and identifier fails at the first level
            // without consulting designItemId.
            if (libraryUpdateOptionsMap.TryGetValue(fullLibraryIdentifier, out Dictionary<string, LibraryUpdateOption> designItemIdLibraryUpdateOptionsMap) &&
                designItemIdLibraryUpdateOptionsMap.TryGetValue(designItemId, out libraryUpdateOption))
            {
                return true;
            }

            // Needed because the out value is unassigned or left at a default with null strings
            // when either level misses.
            libraryUpdateOption = LibraryUpdateOption.Empty;
            return false;
        }

        public void AddLibraryUpdateOption(LibraryUpdateOption libraryUpdateOption)
        {
            if (!libraryUpdateOptionsMap.TryGetValue(libraryUpdateOption.FullLibraryIdentifier, out Dictionary<string, LibraryUpdateOption> designItemIdLibraryUpdateOptionsMap))
            {
                // The inner map ignores case, so ids "R1" and "r1" share one entry.
                libraryUpdateOptionsMap.Add(libraryUpdateOption.FullLibraryIdentifier,
                    designItemIdLibraryUpdateOptionsMap = new Dictionary<string, LibraryUpdateOption>(StringComparer.OrdinalIgnoreCase));
            }

            // For a duplicate id the first stored option is kept, and later ones are dropped
            // without replacing it or throwing.
            if (!designItemIdLibraryUpdateOptionsMap.ContainsKey(libraryUpdateOption.DesignItemId))
            {
                designItemIdLibraryUpdateOptionsMap.Add(libraryUpdateOption.DesignItemId, libraryUpdateOption);
            }
        }
    }
}
