/*
 * Runs bus range syntax checks on floating cross-sheet connectors, ports, power objects and
 * unmasked sheet entries, and on each connection link runs the syntax check first and the bus
 * naming check only when that check returns true. Visit(CompiledData) hands the project's
 * schematics to both helper checks and the compiled data to the naming check, so it has to run
 * before the link visits that depend on them.
 */
using Melnotro.Dxp.Interfaces;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.SignalCreator.Utils;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations;
using Melnotro.Sch.Validation.Violations.Buses;

namespace Melnotro.Sch.Validation.Checks.Buses
{
    // Corresponds to RT_Session.bgit_AddBusFields.
    public partial class BusFieldsCheck : SchematicViolationCheck
    {
        // Corresponds to RT_Erc.MF_ErcCheckFields.
        private readonly BusRangeSyntaxCheck busRangeSyntaxCheck;

        // Corresponds to RT_Erc.MF_ErcCheckBusFields.
        private readonly BusNamingCheck busNamingCheck;

        public override void Visit(CompiledData compiledData)
        {
            // These checks implement bus range syntax and matching rules in schematic scope only, since there are no
            // checks for bus ranges in transverse scope (in RT_SessionSheetBridge.bgit_AddBusTransBusErc).
            busNamingCheck.CompiledData = compiledData;
            busRangeSyntaxCheck.Schematics = compiledData.Project.Schematics;
            busNamingCheck.Schematics = compiledData.Project.Schematics;
        }

        public override void Visit(CrossSheetConnector crossSheet) => Check(crossSheet);

        public override void Visit(Port port) => Check(port);

        public override void Visit(PowerObject powerObject) => Check(powerObject);

        public override void Visit(SheetSymbol sheetSymbol)
        {
            foreach (SheetEntry sheetEntry in sheetSymbol.GetSheetEntries())
            {
                // Masked sheet entries are skipped, so an entry hidden by a mask yields no range
                // syntax violation.
                if (!Schematic.IsMasked(sheetEntry))
                {
                    Check(sheetEntry);
                }
            }
        }

        /// <summary>
        /// One generic helper serves connectors, ports, power objects and sheet entries because
        /// each is both a connection item and floatable; only floating items are syntax-checked,
        /// with this check's Suppression supplying no-ERC info.
        /// </summary>
        private void Check<T>(T floatableObject)
            where T : CoreObject, IConnectionItem, IFloatableObject
        {
            if (floatableObject.IsFloating())
            {
                busRangeSyntaxCheck.CheckNetItem(floatableObject, Suppression);
            }
        }

        public override void Visit(ConnectionLink connectionLink)
        {
            if (busRangeSyntaxCheck.Check(connectionLink, Suppression))  // Corresponds to RT_Erc.MF_ErcCheckFields return value.
            {
                // A link whose syntax check returns false is never checked for width, ordering or
                // generic-label mismatches.
                busNamingCheck.Check(connectionLink, Suppression);
            }
        }
    }
}
