using System;
using System.Collections.Generic;
using System.Linq;
using Basic;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Utils
{
	/// <summary>
	/// Constants and set helpers of the schematic object model.
	/// </summary>
	public static class RtSchematicExt
	{
		/// <summary>
		/// The empty rectangle: every side at its far extreme, so enclosing it with any real
		/// rectangle gives that rectangle.
		/// </summary>
		public static readonly TCoordRect DefaultMaxMinRect = new TCoordRect
		{
			Left = int.MaxValue,
			Bottom = int.MaxValue,
			Right = int.MinValue,
			Top = int.MinValue
		};

		/// <summary>
		/// The name of each object id, indexed by the id's value.
		/// </summary>
		public static readonly string[] GetStateStringObjectId = Enum.GetValues(typeof(TObjectId)).Cast<TObjectId>()
			.Aggregate(new string[(int)Enum.GetValues(typeof(TObjectId)).Cast<TObjectId>().Max() + 1], (names, id) =>
			{
				names[(int)id] = names[(int)id] ?? id.ToString();
				return names;
			});

		// The IEEE symbols each pin symbol slot can hold, with no symbol in each.
		public static readonly HashSet<TIeeeSymbol> IeeeSymbolsInner = new HashSet<TIeeeSymbol>
		{
			TIeeeSymbol.eNoSymbol, TIeeeSymbol.ePostponedOutput, TIeeeSymbol.eOpenCollector, TIeeeSymbol.eHiZ,
			TIeeeSymbol.eHighCurrent, TIeeeSymbol.ePulse, TIeeeSymbol.eSchmitt, TIeeeSymbol.eOpenCollectorPullUp,
			TIeeeSymbol.eOpenEmitter, TIeeeSymbol.eOpenEmitterPullUp, TIeeeSymbol.eShiftLeft, TIeeeSymbol.eOpenCircuitOutput,
			TIeeeSymbol.eInternalPullUp, TIeeeSymbol.eInternalPullDown
		};

		public static readonly HashSet<TIeeeSymbol> IeeeSymbolsInnerEdge = new HashSet<TIeeeSymbol>
		{
			TIeeeSymbol.eNoSymbol, TIeeeSymbol.eClock
		};

		public static readonly HashSet<TIeeeSymbol> IeeeSymbolsOuter = new HashSet<TIeeeSymbol>
		{
			TIeeeSymbol.eNoSymbol, TIeeeSymbol.eRightLeftSignalFlow, TIeeeSymbol.eAnalogSignalIn, TIeeeSymbol.eNotLogicConnection,
			TIeeeSymbol.eDigitalSignalIn, TIeeeSymbol.eLeftRightSignalFlow, TIeeeSymbol.eBidirectionalSignalFlow
		};

		public static readonly HashSet<TIeeeSymbol> IeeeSymbolsOuterEdge = new HashSet<TIeeeSymbol>
		{
			TIeeeSymbol.eNoSymbol, TIeeeSymbol.eDot, TIeeeSymbol.eActiveLowInput, TIeeeSymbol.eActiveLowOutput
		};

		/// <summary>
		/// The unit system a display unit belongs to: metric for the metric units, else imperial.
		/// </summary>
		public static TUnitSystem ToUnitSystem(this TUnit unit)
		{
			switch (unit)
			{
				case TUnit.eMM:
				case TUnit.eUnitMM:
				case TUnit.eCM:
				case TUnit.eM:
				case TUnit.eAutoMetric:
				case TUnit.eMetric:
				case TUnit.Millimeters:
				case TUnit.Centimeters:
				case TUnit.Microns:
					return TUnitSystem.eUnitSystem_Metric;
				default:
					return TUnitSystem.eUnitSystem_Englsh;
			}
		}

		/// <summary>
		/// The ids of the first set that are not in the second.
		/// </summary>
		public static TObjectSet CreateExcept(TObjectSet objectSet, TObjectSet except)
		{
			TObjectId[] excluded = except.Ids ?? new TObjectId[0];
			return new TObjectSet((objectSet.Ids ?? new TObjectId[0]).Where(id => !excluded.Contains(id)).ToArray());
		}
	}
}
