/*
 * Bus naming violation for a section whose labels declare different widths. The naming objects and
 * width strings are gathered in ascending width order, and the section is named after the first
 * collected object.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Design;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Violations.Buses
{
    public class MismatchedBusWidths : BusNamingViolationBase
    {
        private readonly List<string> busWidthsStrings = new List<string>();

        public MismatchedBusWidths(TErrorKind errorKind, CompiledData compiledData, ConnectionLink connectionLink, Dictionary<int, List<CoreObject>> busWidthToNamingObjects) : base(errorKind, compiledData, connectionLink)
        {
            // Sorting keeps the objects and the width text in step. For example, keys {8, 4} give
            // the strings "4" and "8", and NamingObjects starts with the width-4 group.
            foreach (var width in busWidthToNamingObjects.Keys.OrderBy(width => width))
            {
                this.NamingObjects.AddRange(busWidthToNamingObjects[width]);
                this.busWidthsStrings.Add(width.ToString());
            }
        }

        public override string Description()
        {
            // The sorted widths are joined with AndSeparator inside parentheses. NamingObjects[0]
            // requires a non-empty group for the smallest width.
            return "Mismatched bus widths on bus section " + GetConnectionLinkName(this.ConnectionLink, this.CompiledData, this.NamingObjects[0]) + " (" + GetMultipleValuesString(this.busWidthsStrings, AndSeparator) + ")";
        }
    }
}
