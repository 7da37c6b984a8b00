/*
 * Parses an INI-style annotation file into an AnnotationDataContainer. Read walks the lines once:
 * a bracketed header switches the current section, and each later key=value line is routed by
 * section to a record chosen by the number at the end of its key. GetNumber turns that number into
 * a list index and creates empty records up to it, so the values for one record can arrive in any
 * order across several lines. A missing file yields an empty container.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Melnotro.Sch.Base.Utils;

namespace Melnotro.Sch.Data.Project.Annotation
{
    public static class AnnotationReader
    {
        public static AnnotationDataContainer Read( string filePath )
        {
            var result = new AnnotationDataContainer();
            // A missing file is not an error: callers get an empty container and can test IsEmpty.
            if (!File.Exists( filePath ))
            {
                return result;
            }

            // Lines before the first recognised header are ignored, because the state starts as
            // unknown.
            var annotationFileState = AnnotationFileState.eUnknown;
            var lines = FileHelper.ReadFileSafe( filePath ).ToList();
            // The line count caps the accepted indices. For a 10-line file a key such as
            // LogicalDesignator50 is rejected, so a stray large number cannot grow the record
            // lists far beyond the file's size.
            int maxNumber = lines.Count;
            foreach (string line in lines)
            {
                if (line.StartsWith( "[" ))
                {
                    // First cannot fail here, because the last table entry matches any line
                    // starting with a bracket. Headers compare case-insensitively, and an
                    // unrecognised header switches back to unknown, so its body is skipped.
                    annotationFileState = AnnotationFileStates.First(state => line.StartsWith( state.Item1, System.StringComparison.OrdinalIgnoreCase )).Item2;
                }
                else if (annotationFileState != AnnotationFileState.eUnknown)
                {
                    // A line without '=' gives one element and is skipped. Only the first '='
                    // splits, so a value may itself contain '='.
                    string[] keyValuePair = Split( line );
                    if (keyValuePair.Length != 2)
                    {
                        continue;
                    }

                    switch (annotationFileState)
                    {
                        case AnnotationFileState.eDesignatorManager:
                        {
                            // Each prefix is tried in turn, and a key whose remainder is not an
                            // integer falls through. For example, PhysicalDesignatorLocked2 fails
                            // the PhysicalDesignator test (remainder Locked2) and is handled by
                            // the last branch.
                            if (GetNumber<DesignatorAnnotationData>( keyValuePair[ 0 ], "LogicalDesignator", result.DesignatorAnnotations, maxNumber ) is DesignatorAnnotationData logicalDesignator)
                            {
                                logicalDesignator.LogicalDesignator = keyValuePair[ 1 ];
                            }
                            else if (GetNumber<DesignatorAnnotationData>( keyValuePair[ 0 ], "PhysicalDesignator", result.DesignatorAnnotations, maxNumber ) is DesignatorAnnotationData physicalDesignator)
                            {
                                physicalDesignator.PhysicalDesignator = keyValuePair[ 1 ];
                            }
                            else if (GetNumber<DesignatorAnnotationData>( keyValuePair[ 0 ], "UniqueID", result.DesignatorAnnotations, maxNumber ) is DesignatorAnnotationData designatorUniqueId )
                            {
                                designatorUniqueId.HierarchyPathWithPartUniqueIds = keyValuePair[ 1 ];
                            }
                            else if (GetNumber<DesignatorAnnotationData>( keyValuePair[ 0 ], "PhysicalDesignatorLocked", result.DesignatorAnnotations, maxNumber ) is DesignatorAnnotationData physicalDesignatorLocked)
                            {
                                // Any value other than exactly 0 sets the lock.
                                physicalDesignatorLocked.PhysicalDesignatorLocked = !string.Equals( keyValuePair[ 1 ], "0" );
                            }

                            break;
                        }
                        case AnnotationFileState.eSheetNumberManager:
                        {
                            if (GetNumber<SheetNumberAnnotationData>( keyValuePair[ 0 ], "DocumentName", result.SheetNumberAnnotations, maxNumber ) is SheetNumberAnnotationData documentNameSheetNumber)
                            {
                                documentNameSheetNumber.SchematicFileName = keyValuePair[ 1 ];
                            }
                            else if (GetNumber<SheetNumberAnnotationData>( keyValuePair[ 0 ], "SheetNumber", result.SheetNumberAnnotations, maxNumber ) is SheetNumberAnnotationData sheetNumberSheetNumber)
                            {
                                sheetNumberSheetNumber.SheetNumber = keyValuePair[ 1 ];
                            }
                            else if (GetNumber<SheetNumberAnnotationData>( keyValuePair[ 0 ], "UniqueIDPath", result.SheetNumberAnnotations, maxNumber ) is SheetNumberAnnotationData sheetNumberUniqueId)
                            {
                                sheetNumberUniqueId.HierarchyPathWithPartUniqueIds = keyValuePair[ 1 ];
                            }

                            break;
                        }
                    }
                }
            }

            return result;
        }

        private static string[] Split( string value )
        {
            // Splits at the first '=' only and trims neither part, so a key with leading spaces
            // fails its prefix test.
            var separatorIndex = value.IndexOf( '=' );
            return separatorIndex != -1 
                ? new [] { value.Substring( 0, separatorIndex ), value.Substring( separatorIndex + 1, value.Length - separatorIndex - 1 ) } 
                : new [] { value };
        }
        
        /// <summary>
        /// Overload without a caller-supplied cap; it uses int.MaxValue - 1 as the limit.
        /// </summary>
        private static T GetNumber<T>( string value, string expectedPrefix, List<T> annotations ) where T : AnnotationData, new()
        {
            return GetNumber( value, expectedPrefix, annotations, int.MaxValue - 1 );
        }

        /// <summary>
        /// Returns the record at the index that follows expectedPrefix (matched
        /// case-insensitively), or null when the prefix differs, the rest is not an integer, or the
        /// index is negative or above maxNumber. Example: for LogicalDesignator3 and an empty list,
        /// four new records are appended and index 3 is returned, so indices 0 to 2 stay empty
        /// records unless later lines fill them.
        /// </summary>
        private static T GetNumber<T>( string value, string expectedPrefix, List<T> annotations, int maxNumber ) where T : AnnotationData, new()
        {
            if (!value.StartsWith( expectedPrefix, StringComparison.OrdinalIgnoreCase ))
            {
                return default;
            }
        
            if (!int.TryParse( value.Substring( expectedPrefix.Length ), out var number ))
            {
                return default;
            }

            if (number < 0 || number > maxNumber)
            {
                return default;
            }
        
            while (annotations.Count <= number)
            {
                annotations.Add( new T() );
            }
        
            return annotations[ number ];
        }
        
        /// <summary>
        /// First checks these in order, so the bare bracket must stay last as the catch-all, or it
        /// would shadow the named sections.
        /// </summary>
        private static readonly List<Tuple<string, AnnotationFileState>> AnnotationFileStates = new()
        {
            Tuple.Create( "[DesignatorManager]", AnnotationFileState.eDesignatorManager ),
            Tuple.Create( "[SheetNumberManager]", AnnotationFileState.eSheetNumberManager ),
            Tuple.Create( "[", AnnotationFileState.eUnknown )
        };

        private enum AnnotationFileState
        {
            eDesignatorManager,
            eSheetNumberManager,
            eUnknown,
        }
    }
}
