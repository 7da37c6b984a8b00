/*
 * Violation for repeated sheet symbols that share indexes under one designator. It lists the
 * duplicated indexes in ascending order and reports every problematic symbol as affected.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Design;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Violations.Components
{
    public class SheetSymbolsWithDuplicatedIndexes : BaseViolation
    {
        private readonly string designator;
        private readonly IReadOnlyList<SheetSymbol> problematicRepeatSheetSymbols;
        private readonly IReadOnlyList<int> duplicatedIndexes;

        public SheetSymbolsWithDuplicatedIndexes(TErrorKind errorKind, string designator, IReadOnlyList<SheetSymbol> problematicRepeatSheetSymbols, IReadOnlyList<int> duplicatedIndexes) : base(errorKind, TConnectionCode.crNone, TConnectionCode.crNone)
        {
            this.designator = designator;
            this.problematicRepeatSheetSymbols = problematicRepeatSheetSymbols;
            this.duplicatedIndexes = duplicatedIndexes;
        }

        public override string Description()
        {
            // Indexes are sorted before joining, so [3, 1, 3] prints "1, 3, 3" because duplicates
            // in the list are not removed.
            return "Sheet Symbols " + this.designator + " have duplicated indexes: " + string.Join(", ", this.duplicatedIndexes.OrderBy(duplicatedIndex => duplicatedIndex));
        }

        public override string DocumentPath()
        {
            // The first symbol's schematic gives the path, so the list must be non-empty.
            return this.problematicRepeatSheetSymbols.First().GetSchematicFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get
            {
                // Only the symbols are affected objects; the indexes appear in the message alone.
                return this.problematicRepeatSheetSymbols;
            }
        }
    }
}
