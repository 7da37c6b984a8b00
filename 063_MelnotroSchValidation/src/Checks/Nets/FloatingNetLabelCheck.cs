/*
 * Ties the floating net label error kind to the schematic check base and adds no visit logic of
 * its own.
 */
using Melnotro.Sch.Validation.CheckEngine;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Nets;

public class FloatingNetLabelCheck : SchematicViolationCheck
{
    public FloatingNetLabelCheck() : base(TErrorKind.eFloatingNetLabel)
    {
    }
}
