using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Data.Project.Annotation;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Model
{
    /// <summary>
    /// Lookup of physical designators and sheet numbers, keyed case-insensitively, with fallbacks
    /// for older saved data.
    /// </summary>
    public class Annotations
    {
        private readonly AnnotationDataContainer sourceContainer;

        private readonly Dictionary<string, DesignatorAnnotationData> designatorAnnotations = new Dictionary<string, DesignatorAnnotationData>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> directDesignatorAnnotations = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> sheetNumberAnnotations = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> directSheetNumberAnnotations = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public Annotations(AnnotationDataContainer sourceContainer)
        {
            this.sourceContainer = sourceContainer;

            foreach (DesignatorAnnotationData designatorAnnotation in sourceContainer.DesignatorAnnotations)
            {
                string hierarchyPathWithPartUniqueIds = designatorAnnotation.HierarchyPathWithPartUniqueIds;
                // Keys of length 0 or 1 are skipped entirely.
                if (hierarchyPathWithPartUniqueIds.Length > 1)
                {
                    designatorAnnotations[hierarchyPathWithPartUniqueIds] = designatorAnnotation;

                    // Some old versions of Melnotro Designer used to put only "ComponentUniqueId" in the first part of the key,
                    // instead of "SchematicFileName\ComponentUniqueId". To find the best match, register as many cases as possible.
                    int separatorPosition = hierarchyPathWithPartUniqueIds.LastIndexOf('\\');
                    if (separatorPosition != -1)
                    {
                        // For "A\B\C", the id is "C" and the path "A\B".
                        string componentUniqueId = hierarchyPathWithPartUniqueIds.Substring(separatorPosition + 1);
                        string sheetNumberPath = hierarchyPathWithPartUniqueIds.Substring(0, separatorPosition);
                        if (directDesignatorAnnotations.ContainsKey(componentUniqueId))
                        {
                            // Here we found several sheets with the same ComponentUniqueId. It's impossible to figure out the correct one.
                            directDesignatorAnnotations[componentUniqueId] = null;
                        }
                        else
                        {
                            directDesignatorAnnotations.Add(componentUniqueId, sheetNumberPath);
                        }
                    }
                }
            }

            foreach (SheetNumberAnnotationData sheetNumberAnnotation in sourceContainer.SheetNumberAnnotations)
            {
                // Entries with an empty file name are skipped.
                if (sheetNumberAnnotation.SchematicFileName.Length != 0)
                {
                    // Key is the path and file name joined with '/', e.g. "P/Sheet1.SchDoc".
                    sheetNumberAnnotations[sheetNumberAnnotation.HierarchyPathWithPartUniqueIds + '/' + sheetNumberAnnotation.SchematicFileName] = sheetNumberAnnotation.SheetNumber;
                    if (directSheetNumberAnnotations.ContainsKey(sheetNumberAnnotation.SchematicFileName))
                    {
                        // Here we found several sheets with the same FileName. It's impossible to figure out the correct one.
                        directSheetNumberAnnotations[sheetNumberAnnotation.SchematicFileName] = null;
                    }
                    else
                    {
                        directSheetNumberAnnotations.Add(sheetNumberAnnotation.SchematicFileName, sheetNumberAnnotation.SheetNumber);
                    }
                }
            }
        }

        public AnnotationDataContainer GetSourceContainer()
        {
            return sourceContainer;
        }

        /// <summary>
        /// Retrieve physical designator for the component
        /// </summary>
        /// <param name="logicalDesignator">Original component designator that will be used in case when annotation is not found</param>
        /// <param name="componentUniqueId">Component unique id</param>
        /// <param name="uniqueIdsPathString">Unique id path of the schematic that contains the component</param>
        /// <param name="obsoleteUniqueIdsPathString">Unique id path of the schematic that contains the component calculated after the new component unique ids algorithm was introduced</param>
        /// <param name="physicalDesignator">Physical designator. In some cases may return "logicalDesignator" as a result</param>
        /// <returns>Returns true if physical designator is found in the annotations. In some cases could be "false" while phys. designator is retrieved from "logicalDesignator"</returns>
        public bool TryGetDesignatorAnnotation(string logicalDesignator, string componentUniqueId, string uniqueIdsPathString,
            string obsoleteUniqueIdsPathString, Layer2Id schematicId, IUniqueIdsPathsProvider uniqueIdsPathsProvider, out string physicalDesignator)
        {
            if (TryGetDesignatorAnnotationData(componentUniqueId, uniqueIdsPathString, obsoleteUniqueIdsPathString, schematicId, uniqueIdsPathsProvider, out var designatorAnnotation))
            {
                physicalDesignator = designatorAnnotation.PhysicalDesignator;
                return true;
            }
            physicalDesignator = logicalDesignator;
            return false;
        }

        public bool TryGetDesignatorAnnotationData(string componentUniqueId, string uniqueIdsPathString, string obsoleteUniqueIdsPathString,
            Layer2Id schematicId, IUniqueIdsPathsProvider uniqueIdsPathsProvider, out DesignatorAnnotationData annotationData)
        {
            bool exactMatch = false;
            // The current path is tried first, then the obsolete one; the first hit wins.
            if (TryGetDesignatorAnnotation(componentUniqueId, uniqueIdsPathString, schematicId, uniqueIdsPathsProvider, out annotationData))
            {
                exactMatch = true;
            }
            else if (TryGetDesignatorAnnotation(componentUniqueId, obsoleteUniqueIdsPathString, schematicId, uniqueIdsPathsProvider, out annotationData))
            {
                exactMatch = true;
            }

            return exactMatch;
        }

        private bool TryGetDesignatorAnnotation(string componentUniqueId, string uniqueIdsPathString, Layer2Id schematicId,
            IUniqueIdsPathsProvider uniqueIdsPathsProvider, out DesignatorAnnotationData annotationData)
        {
            bool exactMatch = false;
            // Key format must match the constructor: path, backslash, component id.
            string key = uniqueIdsPathString + "\\" + componentUniqueId;

            // first try to find in exact match with accurate uniqueIdsPathString
            if (designatorAnnotations.TryGetValue(key, out annotationData))
            {
                exactMatch = true;
            }
            // if not found then probably the data is from an older version of Melnotro
            else if (directDesignatorAnnotations.TryGetValue(componentUniqueId, out uniqueIdsPathString)
                     && uniqueIdsPathString != null && uniqueIdsPathsProvider.GetAllUniqueIdsPaths(schematicId).All(uniqueIdsPath => !uniqueIdsPath.Equals(uniqueIdsPathString, StringComparison.OrdinalIgnoreCase)))
            {
                key = uniqueIdsPathString + "\\" + componentUniqueId;
                exactMatch = designatorAnnotations.TryGetValue(key, out annotationData);
            }

            return exactMatch;
        }

        public bool ContainsDirectDesignatorAnnotation(string componentUniqueId)
        {
            return directDesignatorAnnotations.TryGetValue(componentUniqueId, out var uniqueIdsPathString) && uniqueIdsPathString != null;
        }

        public bool TryGetSheetNumberAnnotation(string schematicFileName, string uniqueIdsPathString, out string sheetNumber)
        {
            // An unambiguous file-name match wins over the path-specific key; ambiguous names fall
            // through to it.
            if (directSheetNumberAnnotations.TryGetValue(schematicFileName, out sheetNumber) && sheetNumber != null)
            {
                return true;
            }

            string key = uniqueIdsPathString + '/' + schematicFileName;
            return sheetNumberAnnotations.TryGetValue(key, out sheetNumber);
        }
    }
}
