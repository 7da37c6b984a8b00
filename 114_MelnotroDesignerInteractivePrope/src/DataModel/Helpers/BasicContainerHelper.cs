/*
 * Maps a schematic container to one display string, choosing the source by runtime type: component
 * designator text, pin designator, port name, sheet-symbol sheet name text, harness type or
 * parameter-set name. Null input, unmatched types and null values all give an empty string, so
 * callers never get null back.
 */
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Helpers
{
    public class BasicContainerHelper
    {
        public static string GetDesignator(ISch_BasicContainer container)
        {
            if (container == null)
            {
                return string.Empty;
            }

            // The type checks run in order and the first match wins, so an object implementing
            // several of these interfaces takes the earliest branch.
            if (container is ISch_Component component)
            {
                return component.GetState_SchDesignator()?.GetState_Text() ?? string.Empty;
            }
            if (container is ISch_Pin pin)
            {
                return pin.GetState_Designator() ?? string.Empty;
            }
            if (container is ISch_Port port)
            {
                return port.GetState_Name() ?? string.Empty;
            }

            if (container is ISch_SheetSymbol sheetSymbol)
            {
                return sheetSymbol.GetState_SchSheetName()?.GetState_Text() ?? string.Empty;
            }
            if (container is ISch_HarnessConnector harnessConnector)
            {
                return harnessConnector.GetState_HarnessType() ?? string.Empty;
            }
            if (container is ISch_ParameterSet paramSet)
            {
                return paramSet.GetState_Name() ?? string.Empty;
            }

            return string.Empty;
        }
    }
}
