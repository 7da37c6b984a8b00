/*
 * Maps each IEEE symbol value to a readable name for comparison reports, and falls back to the
 * enum's own ToString for anything not listed.
 */
using Rt_Schematic;
using Melnotro.Comparison.Contracts;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class SchIeeeSymbolConverter : IValueConverter<TIeeeSymbol>
    {
        /// <summary>
        /// The result depends on the value alone; the context is not read.
        /// </summary>
        string IValueConverter<TIeeeSymbol>.ToString(TIeeeSymbol value, IComparisonContext context)
        {
            // Each case returns the member name without its leading "e" and keeps its casing as
            // written, so ePostPonedOutput gives "PostPonedOutput" and eHiz gives "Hiz", where a
            // plain value.ToString() would give "ePostPonedOutput".
            switch (value)
            {
                case TIeeeSymbol.eNoSymbol:
                    return "NoSymbol";
                case TIeeeSymbol.eDot:
                    return "Dot";
                case TIeeeSymbol.eRightLeftSignalFlow:
                    return "RightLeftSignalFlow";
                case TIeeeSymbol.eClock:
                    return "Clock";
                case TIeeeSymbol.eActiveLowInput:
                    return "ActiveLowInput";
                case TIeeeSymbol.eAnalogSignalIn:
                    return "AnalogSignalIn";
                case TIeeeSymbol.eNotLogicConnection:
                    return "NotLogicConnection";
                case TIeeeSymbol.eShiftRight:
                    return "ShiftRight";
                case TIeeeSymbol.ePostPonedOutput:
                    return "PostPonedOutput";
                case TIeeeSymbol.eOpenCollector:
                    return "OpenCollector";
                case TIeeeSymbol.eHiz:
                    return "Hiz";
                case TIeeeSymbol.eHighCurrent:
                    return "HighCurrent";
                case TIeeeSymbol.ePulse:
                    return "Pulse";
                case TIeeeSymbol.eSchmitt:
                    return "Schmitt";
                case TIeeeSymbol.eDelay:
                    return "Delay";
                case TIeeeSymbol.eGroupLine:
                    return "GroupLine";
                case TIeeeSymbol.eGroupBin:
                    return "GroupBin";
                case TIeeeSymbol.eActiveLowOutput:
                    return "ActiveLowOutput";
                case TIeeeSymbol.ePiSymbol:
                    return "PiSymbol";
                case TIeeeSymbol.eGreaterEqual:
                    return "GreaterEqual";
                case TIeeeSymbol.eLessEqual:
                    return "LessEqual";
                case TIeeeSymbol.eSigma:
                    return "Sigma";
                case TIeeeSymbol.eOpenCollectorPullUp:
                    return "OpenCollectorPullUp";
                case TIeeeSymbol.eOpenEmitter:
                    return "OpenEmitter";
                case TIeeeSymbol.eOpenEmitterPullUp:
                    return "OpenEmitterPullUp";
                case TIeeeSymbol.eDigitalSignalIn:
                    return "DigitalSignalIn";
                case TIeeeSymbol.eAnd:
                    return "And";
                case TIeeeSymbol.eInvertor:
                    return "Invertor";
                case TIeeeSymbol.eOr:
                    return "Or";
                case TIeeeSymbol.eXor:
                    return "Xor";
                case TIeeeSymbol.eShiftLeft:
                    return "ShiftLeft";
                case TIeeeSymbol.eInputOutput:
                    return "InputOutput";
                case TIeeeSymbol.eOpenCircuitOutput:
                    return "OpenCircuitOutput";
                case TIeeeSymbol.eLeftRightSignalFlow:
                    return "LeftRightSignalFlow";
                case TIeeeSymbol.eBidirectionalSignalFlow:
                    return "BidirectionalSignalFlow";
                // A member not listed above, or a number with no defined member, ends up here. It
                // prints as the raw prefixed enum name or as the number, so it reads differently
                // from the listed names.
                default:
                    return value.ToString();
            }
        }
    }
}
