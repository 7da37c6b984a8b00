/*
 * Walks a schematic data container depth-first and asks the owner of each label whose text
 * mentions one of the given parameter names to redraw itself.
 */
using RT_SchDataModel;
using Rt_Schematic;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Interfaces.Objects;
using System;
using System.Linq;

namespace Melnotro.Sch.DataModel.Utils
{
    public static class FormulaUpdateUtils
    {
        public static void GraphicallyInvalidateFormulaLabels(ISchDataContainer dataSheet, string[] parameterNames)
        {
            for (int i = 0; i < dataSheet.Count(); i++)
            {
                ISchDataObject obj = null;
                // An ArgumentOutOfRangeException from GetAt ends the scan of this container rather
                // than propagating; Count is read again on each pass.
                try
                {
                    obj = dataSheet.GetAt(i);
                }
                catch (ArgumentOutOfRangeException)
                {
                    break;
                }
                if (obj is ISchDataLabel label)
                {
                    // This is a case-insensitive substring test, so parameter R1 also matches a
                    // label reading r10*2.
                    if (parameterNames.Any(s => label.GetText().Contains(s, StringComparison.OrdinalIgnoreCase)))
                    {
                        (label.GetOwner() as ISch_GraphicalObject)?.GraphicallyInvalidate();
                    }
                }
                else if (obj is ISchDataContainer container)
                {
                    GraphicallyInvalidateFormulaLabels(container, parameterNames);
                }
            }
        }
    }
}
