/*
 * Builds, merges, flattens and compares harness connector definitions, keyed case-insensitively by
 * harness type. ProcessHarnessDefinitions merges definitions first: it adds new types, merges
 * entries into existing ones and drops nested entries that lead back to their own type.
 * UnwindHarnessDefinitions then expands each definition's entries into paths in EntriesUnwind,
 * resolving nests of the form {name:type} recursively. CollectHarnessDefinitions runs this for one
 * harness file and MergeHarnessDefinitions for several sources, with later sources merging into
 * earlier ones, while HarnessDefinitionsEquals compares two such dictionaries, unwound paths
 * included.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Data.Project.Interfaces;

namespace Melnotro.Sch.Data.Project.Harness
{
    public static class HarnessDefinitionsUtils
    {
        /// <summary>
        /// A nest looks like {name:type} with both parts non-empty: the first colon must exist,
        /// must not directly follow the opening brace and must not directly precede the closing
        /// one. For example, {Pin:Conn} is a nest, but {:Conn} and {Pin:} are not.
        /// </summary>
        public static bool IsHarnessEntryNest( string harnessEntry )
        {
            if (harnessEntry.StartsWith( "{" ) && harnessEntry.EndsWith( "}" ))
            {
                var delimiterIndex = harnessEntry.IndexOf( ':' );
                if (delimiterIndex != -1 && delimiterIndex != 1 && delimiterIndex != harnessEntry.Length - 2)
                {
                    return true;
                }
            }

            return false;
        }

        public static string GetNestedHarnessEntryName( string harnessEntryNest )
        {
            // Takes the text between the opening brace and the first colon, trimmed, so { Pin :
            // Conn } gives Pin; without a colon the result is empty.
            var delimiterIndex = harnessEntryNest.IndexOf( ':' );
            if (delimiterIndex == -1)
            {
                return string.Empty;
            }

            return harnessEntryNest.Substring( 1, delimiterIndex - 1 ).Trim();
        }

        public static string GetNestedHarnessTypeName( string harnessEntryNest )
        {
            var delimiterIndex = harnessEntryNest.IndexOf( ':' );
            if (delimiterIndex == -1)
            {
                return string.Empty;
            }

            // Takes the text after the first colon up to, but not including, the last character,
            // trimmed, so { Pin : Conn } gives Conn; without a colon the result is empty.
            return harnessEntryNest.Substring( delimiterIndex + 1, harnessEntryNest.Length - (delimiterIndex + 1) - 1 ).Trim();
        }

        public static IReadOnlyDictionary<string, HarnessConnectorDef> CollectHarnessDefinitions( string harnessFilePath, bool onlyLocked = false )
        {
            // With onlyLocked set, definitions not marked locked in the file are skipped entirely.
            var intermediateHarnessDefinitions = HarnessFileReader.Read( harnessFilePath );
            var result = new Dictionary<string, HarnessConnectorDef>( System.StringComparer.OrdinalIgnoreCase );
            ProcessHarnessDefinitions( intermediateHarnessDefinitions.Values, onlyLocked, result );
            UnwindHarnessDefinitions( result );
            return result;
        }

        public static IReadOnlyDictionary<string, HarnessConnectorDef> MergeHarnessDefinitions( IEnumerable<IEnumerable<HarnessConnectorDef>> harnessDefinitionsToMergeMany  )
        {
            var result = new Dictionary<string, HarnessConnectorDef>( System.StringComparer.OrdinalIgnoreCase );
            foreach (IEnumerable<HarnessConnectorDef> harnessDefinitionsToMerge in harnessDefinitionsToMergeMany)
            {
                // Sources are merged in order into one dictionary, and the locked filter is never
                // applied here.
                ProcessHarnessDefinitions( harnessDefinitionsToMerge, false, result);
            }

            // Unwinding runs once, after all sources are merged, so nests can resolve against
            // types from any source.
            UnwindHarnessDefinitions( result );
            return result;
        }

        /// <summary>
        /// Merges each incoming definition into the dictionary under its harness type, creating a
        /// fresh definition with the incoming lock flag for a new type. New entries are appended,
        /// unless they are nests whose type leads back to the current type, which would make
        /// unwinding loop; entries already present go to TryUpdateEntry instead.
        /// </summary>
        private static void ProcessHarnessDefinitions( IEnumerable<HarnessConnectorDef> harnessDefinitionsToProcess, bool onlyLocked, Dictionary<string, HarnessConnectorDef> harnessDefinitions )
        {
            foreach (HarnessConnectorDef harnessDefinitionToProcess in harnessDefinitionsToProcess)
            {
                if (!onlyLocked || harnessDefinitionToProcess.IsLocked)
                {
                    var typeToProcess = harnessDefinitionToProcess.HarnessType;
                    if (!harnessDefinitions.TryGetValue( typeToProcess, out HarnessConnectorDef? harnessDefinition ))
                    {
                        harnessDefinitions.Add( typeToProcess, harnessDefinition = new HarnessConnectorDef( typeToProcess, harnessDefinitionToProcess.IsLocked ) );
                    }
                    else if (harnessDefinition.TryUpdateType( typeToProcess ))
                    {
                        // Removing and re-adding stores typeToProcess as the key; in a
                        // case-insensitive dictionary the key's first spelling would otherwise
                        // stay.
                        harnessDefinitions.Remove( typeToProcess );
                        harnessDefinitions.Add( typeToProcess, harnessDefinition );
                    }

                    foreach (var entryToProcess in harnessDefinitionToProcess.Entries)
                    {
                        if (!harnessDefinition.ContainsEntry( entryToProcess ))
                        {
                            // Only definitions already in the dictionary are searched, so a nest
                            // pointing at a type merged later is accepted here.
                            if (IsHarnessEntryNest( entryToProcess )
                                && IsInCrossReference( typeToProcess, GetNestedHarnessTypeName( entryToProcess ), harnessDefinitions ))
                            {
                                continue;
                            }

                            harnessDefinition.AddEntry( entryToProcess );
                        }
                        else
                        {
                            harnessDefinition.TryUpdateEntry( entryToProcess );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when nestedHarnessType is harnessType itself, or when any nest reachable
        /// depth-first from nestedHarnessType's definition names harnessType. Example: with B =
        /// {p:C} and C = {q:A}, checking A against B reaches C and then finds A, so the result is
        /// true.
        /// </summary>
        private static bool IsInCrossReference( string harnessType, string nestedHarnessType, IReadOnlyDictionary<string, HarnessConnectorDef> harnessDefinitions )
        {
            if (harnessType.Equals( nestedHarnessType, System.StringComparison.OrdinalIgnoreCase ))
            {
                return true;
            }

            if (!harnessDefinitions.TryGetValue( nestedHarnessType, out HarnessConnectorDef? harnessDefinition ))
            {
                return false; // can be a cross reference to a not existing harness definition or the final cycle detection has been reached
            }

            foreach (var harnessEntry in harnessDefinition.Entries)
            {
                if (IsHarnessEntryNest( harnessEntry ))
                {
                    var nestedNestHarnessType = GetNestedHarnessTypeName( harnessEntry );
                    if (nestedNestHarnessType.Equals( harnessType, System.StringComparison.OrdinalIgnoreCase )
                        || IsInCrossReference( harnessType, nestedNestHarnessType, harnessDefinitions ))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public static void UnwindHarnessDefinitions( IReadOnlyDictionary<string, HarnessConnectorDef> harnessDefinitions )
        {
            // Definitions for which IsUnwind is true, such as one already unwound as a nested
            // dependency of an earlier definition, are skipped.
            foreach (HarnessConnectorDef harnessDefinitionToProcess in harnessDefinitions.Values)
            {
                if (harnessDefinitionToProcess.IsUnwind())
                {
                    continue;
                }

                UnwindHarnessDefinition( harnessDefinitionToProcess, harnessDefinitions );
            }
        }

        /// <summary>
        /// Fills EntriesUnwind: a plain entry becomes a one-step path tagged with this type, and a
        /// nest becomes one path per unwound path of the nested definition. Example: A =
        /// NetA,{Pin:B} with B = X,Y gives [(NetA,A)], [(Pin,A),(X,B)] and [(Pin,A),(Y,B)].
        /// </summary>
        private static void UnwindHarnessDefinition( HarnessConnectorDef harnessDefinition, IReadOnlyDictionary<string, HarnessConnectorDef> harnessDefinitions )
        {
            foreach (var entry in harnessDefinition.Entries)
            {
                if (IsHarnessEntryNest( entry ))
                {
                    foreach (HarnessEntryDef[] harnessEntriesPath in ExpandHarnessEntryNest( entry, harnessDefinition.HarnessType, harnessDefinitions ).ToList())
                    {
                        // A nest path equal step by step to one already present is not added
                        // again; plain entries are added without this check.
                        if (harnessDefinition.EntriesUnwind.All( path => !path.SequenceEqual( harnessEntriesPath ) ))
                        {
                            harnessDefinition.EntriesUnwind.Add( harnessEntriesPath );
                        }
                    }
                }
                else
                {
                    harnessDefinition.EntriesUnwind.Add( new [] { new HarnessEntryDef( entry, harnessDefinition.HarnessType ) } );
                }
            }
        }
        
        /// <summary>
        /// Yields nothing for a nest that points at its own type (compared case-sensitively here)
        /// or at a type absent from the dictionary, so such nests vanish from the unwound paths.
        /// </summary>
        private static IEnumerable<HarnessEntryDef[]> ExpandHarnessEntryNest( string harnessEntryNest, string harnessType, IReadOnlyDictionary<string, HarnessConnectorDef> harnessDefinitions ) 
        {
            var nestedHarnessType = GetNestedHarnessTypeName( harnessEntryNest );
            if (nestedHarnessType.Equals( harnessType ))
            {
                yield break;
            }

            if (harnessDefinitions.TryGetValue( nestedHarnessType, out HarnessConnectorDef? nestedHarnessDefinition ))
            {
                // The nested definition is unwound first, so its EntriesUnwind is complete before
                // its paths are copied.
                if (!nestedHarnessDefinition.IsUnwind())
                {
                    UnwindHarnessDefinition( nestedHarnessDefinition, harnessDefinitions );
                }

                var nestedHarnessEntry = GetNestedHarnessEntryName( harnessEntryNest );
                foreach (var nestedHarnessEntryPath in nestedHarnessDefinition.EntriesUnwind)    //  NetA, NetB,{Entry1,Entry2,{NestedNestOfEntry1,NestedNestOfEntry2}}
                {
                    var harnessEntryPath = new HarnessEntryDef[nestedHarnessEntryPath.Length + 1];

                    // Each copied path is prefixed with the nest's entry name tagged with the
                    // outer type, so the path records every hop down the hierarchy.
                    harnessEntryPath[ 0 ] = new HarnessEntryDef( nestedHarnessEntry, harnessType );
                    nestedHarnessEntryPath.CopyTo( harnessEntryPath, 1 );

                    yield return harnessEntryPath;
                }
            }


        }

        /// <summary>
        /// Two dictionaries are equal when they hold the same keys and, for each key, the same type
        /// string (ordinal), the same raw entries and the same unwound paths; ignoreEntriesOrder
        /// applies to both lists.
        /// </summary>
        public static bool HarnessDefinitionsEquals( IReadOnlyDictionary<string, HarnessConnectorDef> harnessDefinitions1, IReadOnlyDictionary<string, HarnessConnectorDef> harnessDefinitions2, bool ignoreEntriesOrder )
        {
            bool EntriesUnwindEquals( HarnessEntryDef[] entryUnwind1, HarnessEntryDef[] entryUnwind2 )
            {
                if (entryUnwind1.Length != entryUnwind2.Length)
                {
                    return false;
                }

                for (int i = 0; i < entryUnwind1.Length; i++)
                {
                    if (!entryUnwind1[ i ].Equals( entryUnwind2[ i ] ))
                    {
                        return false;
                    }
                }

                return true;
            }

            bool EntriesUnwindListsEquals( IReadOnlyList<HarnessEntryDef[]> entriesUnwind1, IReadOnlyList<HarnessEntryDef[]> entriesUnwind2)
            {
                if (entriesUnwind1.Count != entriesUnwind2.Count)
                {
                    return false;
                }

                // Unordered mode needs equal lengths and an equal path in the second list for each
                // path of the first; a match does not use up that path.
                if (ignoreEntriesOrder)
                {
                    foreach (HarnessEntryDef[] entryUnwind1 in entriesUnwind1)
                    {
                        bool found = false;
                        foreach (HarnessEntryDef[] entryUnwind2 in entriesUnwind2)
                        {
                            if (EntriesUnwindEquals( entryUnwind1, entryUnwind2 ))
                            {
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < entriesUnwind1.Count; i++)
                    {
                        if (!EntriesUnwindEquals( entriesUnwind1[ i ], entriesUnwind2[ i ] ))
                        {
                            return false;
                        }
                    }
                }

                return true;
            }

            if (harnessDefinitions1.Count != harnessDefinitions2.Count)
            {
                return false;
            }
            
            foreach (var harnessDefinitionPair1 in harnessDefinitions1)
            {
                if (!harnessDefinitions2.TryGetValue( harnessDefinitionPair1.Key, out var harnessDefinition2 ))
                {
                    return false;
                }

                var harnessDefinition1 = harnessDefinitionPair1.Value;
                if (!harnessDefinition1.HarnessType.Equals( harnessDefinition2.HarnessType )
                    || !HarnessDefinitionsEntriesListsEquals( harnessDefinition1.Entries, harnessDefinition2.Entries, ignoreEntriesOrder )
                    || !EntriesUnwindListsEquals( harnessDefinition1.EntriesUnwind, harnessDefinition2.EntriesUnwind )
                    )
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Applies the same rules to plain strings with the given comparison, ordinal by default.
        /// In unordered mode, each entry of the first list only needs some equal entry in the
        /// second.
        /// </summary>
        public static bool HarnessDefinitionsEntriesListsEquals( IReadOnlyList<string> entries1, IReadOnlyList<string> entries2, bool ignoreEntriesOrder, System.StringComparison comparisonType = System.StringComparison.Ordinal )
        {
            if (entries1.Count != entries2.Count)
            {
                return false;
            }

            if (ignoreEntriesOrder)
            {
                foreach (string entry1 in entries1)
                {
                    bool found = false;
                    foreach (string entry2 in entries2)
                    {
                        if (entry1.Equals( entry2, comparisonType ))
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        return false;
                    }
                }
            }
            else
            {
                for (int i = 0; i < entries1.Count; i++)
                {
                    if (!entries1[ i ].Equals( entries2[ i ], comparisonType ))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
