/*
 * Reports a sheet symbol whose child sheet is missing. The symbol and its document handling come
 * from SheetSymbolViolationBase.
 */
using RT_Workspace;
using Melnotro.Sch.Core.Design;

namespace Melnotro.Sch.Validation.Violations.Documents
{
    public class MissingChildDocument : SheetSymbolViolationBase
    {
        public MissingChildDocument(SheetSymbol sheetSymbol)
            : base(TErrorKind.MissingChildDocument, sheetSymbol)
        {
        }

        public override string Description()
        {
            // The raw file name is used as written on the symbol. It is combined with the symbol
            // designator and its location in display units.
            var symbolSchematicFileNameRaw = SheetSymbol.GetSymbolSchematicFileNameRaw();
            var symbolDesignator = SheetSymbol.GetDesignator();
            var locationInCorrectForm = GetLocationInCorrectForm(SheetSymbol.Location, SheetSymbol.GetSchematicDisplaySystem());

            return "Missing child-sheet in " + symbolSchematicFileNameRaw + " in Symbol " + symbolDesignator + " at " + locationInCorrectForm + ".";
        }
    }
}
