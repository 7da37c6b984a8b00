/*
 * Compares sheet symbols, which stand for child schematic sheets. It adds to the rectangular-group
 * property set: line width, fill, symbol type, the sheet's full path, and the text, hidden flag,
 * autoposition and orientation of the sheet's name label and file name label. Each registered
 * lambda reads one state from an ISch_SheetSymbol.
 */
using System.Collections.Generic;
using Melnotro.Comparison.Contracts;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    /// <summary>
    /// Comparer for sheet symbols.
    /// Symbol representing a child schematic sheet.
    /// </summary>
    internal class SchSheetSymbolComparer : SchRectangularGroupComparer<ISch_SheetSymbol>
    {
        public SchSheetSymbolComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            // Calling the base first keeps the inherited rectangular-group properties registered
            // together with the ones added below.
            base.RegisterProperties();

            RegisterProperty("LineWidth", obj => obj.GetState_LineWidth());
            RegisterProperty("IsSolid", obj => obj.GetState_IsSolid());
            RegisterProperty("ShowHiddenFields", obj => obj.GetState_ShowHiddenFields());
            RegisterProperty("SymbolType", obj => obj.GetState_SymbolType());
            RegisterProperty("FullPath", obj => obj.GetState_SchSheetFullPath());

            // Sheet name
            RegisterProperty("Designator", obj => obj.GetState_SchSheetName()?.GetState_Text());
            // The name label may be absent, and the ?. operator then makes these selectors yield
            // null instead of throwing.
            RegisterProperty("DesignatorVisible", obj => obj.GetState_SchSheetName()?.GetState_IsHidden());
            RegisterProperty("DesignatorAutoposition", obj => obj.GetState_SchSheetName()?.GetState_Autoposition());
            RegisterProperty("DesignatorRotation", obj => obj.GetState_SchSheetName()?.GetState_Orientation());

            // Filename
            RegisterProperty("FileName", obj => obj.GetState_SchSheetFileName()?.GetState_Text());
            // The file name label is read the same way, so a missing label gives null for all four
            // of its properties.
            RegisterProperty("FileNameVisible", obj => obj.GetState_SchSheetFileName()?.GetState_IsHidden());
            RegisterProperty("FileNameAutoposition", obj => obj.GetState_SchSheetFileName()?.GetState_Autoposition());
            RegisterProperty("FileNameRotation", obj => obj.GetState_SchSheetFileName()?.GetState_Orientation());
        }
    }
}
