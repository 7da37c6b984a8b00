/*
 * Supplies the harness document's own set of fields that stay read-only while the document is
 * read-only, in place of the set used by the schematic document behavior it extends.
 */
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Designer.InteractiveProperties.Views;
using System;
using System.Collections.Generic;

namespace InteractiveProperties.Providers.Harness.Views.Behaviors
{
    public class HarnessDocumentBehavior : SchSchematicBehavior
    {
        #region HarnessDocumentBehavior Implementation

        public HarnessDocumentBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        /// <summary>
        /// Hands back the same static set on every call.
        /// </summary>
        protected override HashSet<String> GetReadOnlyDocumentReadOnlyFields()
        {
            return ReadOnlyDocumentReadOnlyFields;
        }

        #endregion HarnessDocumentBehavior Implementation

        #region --- Constants ---

        /// <summary>
        /// Twenty-three sheet, grid, border and zone field names; the OrdinalIgnoreCase comparer
        /// makes lookups ignore case, so "sheetwidth" matches "SheetWidth", but the spelling must
        /// otherwise match exactly.
        /// </summary>
        private static readonly HashSet<string> ReadOnlyDocumentReadOnlyFields = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "Units",
            "SnapGridOn",
            "SnapGridSize",
            "VisibleGrid",
            "VisibleGridSize",
            "HotSpotGridOn",
            "HotSpotGridSize",
            "Font",
            "BorderOn",
            "BorderColor",
            "SheetColor",
            "PageOptionsType",
            "Template",
            "WorkspaceOrientation",
            "TitleBlockOn",
            "DocumentBorderStyle",
            "SheetWidth",
            "SheetHeight",
            "ReferenceZonesOn",
            "SheetZonesHorizontalCount",
            "SheetZonesVerticalCount",
            "ReferenceZoneStyle",
            "SheetMarginWidth"
        };

        #endregion --- Constants ---
    }
}
