/*
 * Works out where and how the IEEE symbol drawn on a pin is placed. SetState_SymbolOrientation
 * picks the symbol's rotation from the pin's, with a few symbol-specific overrides.
 * SetState_SymbolMirror mirrors it for pins facing 180 or 270 degrees. SetState_SymbolLocation
 * offsets the symbol from the pin in the pin's own frame and then rotates that point with the pin.
 */
using Rt_Schematic;
using rt_basic;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils
{
	public static class PinSymbolUtils
	{
		/// <summary>
		/// Vertical pins (90 and 270 degrees) pass their orientation to the symbol; horizontal pins
		/// (0 and 180) give 0. The checks below can then override that result.
		/// </summary>
		public static void SetState_SymbolOrientation(TIeeeSymbol symbol, TRotationBy90 pinOrientation, out TRotationBy90 symbolOrientation)
		{
			if (pinOrientation == TRotationBy90.e90Degrees || pinOrientation == TRotationBy90.e270Degrees)
			{
				symbolOrientation = pinOrientation;
			}
			else
			{
				symbolOrientation = TRotationBy90.e0Degrees;
			}
			// A dot on a 0-degree pin is turned to 90 degrees.
			if (symbol == TIeeeSymbol.eDot && pinOrientation == TRotationBy90.e0Degrees)
			{
				symbolOrientation = TRotationBy90.e90Degrees;
			}
			// Digital-signal-in and Schmitt symbols on a 90-degree pin are turned to 180 degrees.
			if ((symbol == TIeeeSymbol.eDigitalSignalIn || symbol == TIeeeSymbol.eSchmitt) && pinOrientation == TRotationBy90.e90Degrees)
			{
				symbolOrientation = TRotationBy90.e180Degrees;
			}
		}

		public static void SetState_SymbolMirror(TRotationBy90 pinOrientation, out bool symbolMirror)
		{
			symbolMirror = pinOrientation == TRotationBy90.e180Degrees || pinOrientation == TRotationBy90.e270Degrees;
		}

		/// <summary>
		/// Offsets are laid out as if the pin pointed at 0 degrees: positive X is one side of the
		/// pin location and negative X the other. The final point is then rotated about the pin
		/// location by the pin's orientation. For example, a dot on a pin at (0, 0) is placed at
		/// (300000, 0) before rotation.
		/// </summary>
		public static void SetState_SymbolLocation(TIeeeSymbolPosition symbolPosition, bool symbolMirror, TIeeeSymbol symbol, TRotationBy90 pinOrientation, TLocation pinLocation, out TLocation symbolLocation)
		{
			int dotDistance = 300000;
			int activeLowOutputDistance = 600000;
			int clockDistance = 400000;
			int postponedOutputDistance = 200000;
			int outputTypeDistance = 400000;
			int pulseDistance = 200000;
			int schmittDistanceX = 1800000;
			int schmittDistanceY = 400000;
			int shiftLeftDistance = 800000;
			int rightLeftSignalFlowDistance = 600000;
			int signalInDistanceX = 900000;
			int signalInDistanceY = 400000;
			int notLogicConnectionDistance = 900000;
			int leftRightSignalFlowDistance = 1200000;
			int bidirectionalSignalFlowDistance = 600000;
			int internalPullDistanceX = 800000;
			int internalPullUpDistanceY = 400000;
			int internalPullDownDistanceY = 500000;
			int offsetX = 0;
			int offsetY = 0;
			// Any symbol not listed here keeps a zero offset, so it sits on the pin location.
			switch (symbol)
			{
			case TIeeeSymbol.eDot:
				offsetX = dotDistance;
				offsetY = 0;
				break;
			case TIeeeSymbol.eActiveLowInput:
				offsetX = 0;
				offsetY = 0;
				break;
			case TIeeeSymbol.eActiveLowOutput:
				offsetX = activeLowOutputDistance;
				offsetY = 0;
				break;
			case TIeeeSymbol.eClock:
				offsetX = -clockDistance;
				offsetY = 0;
				break;
			case TIeeeSymbol.ePostponedOutput:
				offsetX = -postponedOutputDistance;
				offsetY = 0;
				break;
			case TIeeeSymbol.eOpenCollector:
			case TIeeeSymbol.eHiZ:
			case TIeeeSymbol.eHighCurrent:
			case TIeeeSymbol.eOpenCollectorPullUp:
			case TIeeeSymbol.eOpenEmitter:
			case TIeeeSymbol.eOpenEmitterPullUp:
			case TIeeeSymbol.eOpenCircuitOutput:
				offsetX = -outputTypeDistance;
				offsetY = 0;
				break;
			case TIeeeSymbol.eInternalPullUp:
				offsetX = -internalPullDistanceX;
				offsetY = -internalPullUpDistanceY;
				// For pins at 180 or 270 degrees the vertical offset is flipped, so the symbol
				// stays on the same visual side after rotation.
				if (pinOrientation == TRotationBy90.e180Degrees || pinOrientation == TRotationBy90.e270Degrees)
				{
					offsetY = -offsetY;
				}
				break;
			case TIeeeSymbol.eInternalPullDown:
				offsetX = -internalPullDistanceX;
				offsetY = -internalPullDownDistanceY;
				if (pinOrientation == TRotationBy90.e180Degrees || pinOrientation == TRotationBy90.e270Degrees)
				{
					offsetY = -offsetY;
				}
				break;
			case TIeeeSymbol.ePulse:
				offsetX = -pulseDistance;
				offsetY = 0;
				break;
			case TIeeeSymbol.eSchmitt:
				offsetX = -schmittDistanceX;
				offsetY = -schmittDistanceY;
				if (pinOrientation == TRotationBy90.e180Degrees || pinOrientation == TRotationBy90.e270Degrees)
				{
					offsetY = -offsetY;
				}
				break;
			case TIeeeSymbol.eShiftLeft:
				offsetX = -shiftLeftDistance;
				offsetY = 0;
				break;
			case TIeeeSymbol.eRightLeftSignalFlow:
				offsetX = rightLeftSignalFlowDistance;
				offsetY = 0;
				break;
			case TIeeeSymbol.eAnalogSignalIn:
			case TIeeeSymbol.eDigitalSignalIn:
				offsetX = signalInDistanceX;
				offsetY = signalInDistanceY;
				if (pinOrientation == TRotationBy90.e180Degrees || pinOrientation == TRotationBy90.e270Degrees)
				{
					offsetY = -offsetY;
				}
				break;
			case TIeeeSymbol.eNotLogicConnection:
				offsetX = notLogicConnectionDistance;
				offsetY = 0;
				break;
			case TIeeeSymbol.eLeftRightSignalFlow:
				offsetX = leftRightSignalFlowDistance;
				offsetY = 0;
				break;
			case TIeeeSymbol.eBidirectionalSignalFlow:
				offsetX = bidirectionalSignalFlowDistance;
				offsetY = 0;
				break;
			}
			symbolLocation = default(TLocation);
			symbolLocation.X = pinLocation.X + offsetX;
			symbolLocation.Y = pinLocation.Y + offsetY;
			// The rotation pivots on the pin location, so only the offset is turned, not the pin's
			// own position.
			symbolLocation = GeometryUtils.RotateLocation(pinLocation, pinOrientation, symbolLocation);
		}
	}
}
