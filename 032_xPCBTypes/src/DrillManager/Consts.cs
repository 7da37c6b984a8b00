/*
 * Shared constants for the drill manager: placeholder text for mixed values, negative layer-pair
 * sentinels, bounds of the drawing hole-symbol range, read-only maps from filter kinds and
 * classification fields to display text, and a default field list. The maps are wrapped in
 * ReadOnlyDictionary, so callers can look entries up through the exposed interface but cannot add
 * or change them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Melnotro.Dxp.PcbPanel;

namespace DrillManager
{
	public class Consts
	{
		/// <summary>
		/// Text to show when the chosen items hold differing values for one property.
		/// </summary>
		public const string cMixedValuesStr = "(Mixed)";

		/// <summary>
		/// Negative sentinels passed in place of a layer-pair index: -1 means all pairs, -2 all
		/// pairs without counter holes.
		/// </summary>
		public const int cAllLayerPairs = -1;
		public const int cAllLayerPairsWithoutCounterHoles = -2;

		/// <summary>
		/// Const bounds of a THoleSymbol range. A range test against them only holds if the drawing
		/// symbols are contiguous in the enum between these two values.
		/// </summary>
		public const THoleSymbol cDrawingMin = THoleSymbol.eDrawingSquare;
		public const THoleSymbol cDrawingMax = THoleSymbol.eDrawingXA;

		/// <summary>
		/// Each value is a single comma-separated option list that starts with "Any". For example,
		/// Plating splits into Any, Show PTH and Show NPTH.
		/// </summary>
		public static readonly IReadOnlyDictionary<THoleSizeMainFilterKind, string> cHoleSizeMainFilterValues = new ReadOnlyDictionary<THoleSizeMainFilterKind, string>(new Dictionary<THoleSizeMainFilterKind, string>
		{
			{THoleSizeMainFilterKind.cfPrimitiveType, "Any,Show Pads,Show Vias"},
			{THoleSizeMainFilterKind.cfPlating, "Any,Show PTH,Show NPTH"},
			{THoleSizeMainFilterKind.cfOwnershipFilter, "Any,Show Component Primitives,Show Free Primitives"},
			{THoleSizeMainFilterKind.cfHoleType, "Any,Show Round holes,Show Square holes,Show Slots,Show Rectangular holes"},
			{THoleSizeMainFilterKind.cfSelectionFilter, "Any,Show selected objects,Show non-selected objects"}
		});

		/// <summary>
		/// Display labels for the same five filter kinds as the option lists above.
		/// </summary>
		public static readonly IReadOnlyDictionary<THoleSizeMainFilterKind, string> cHoleSizeMainFilterNames = new ReadOnlyDictionary<THoleSizeMainFilterKind, string>(new Dictionary<THoleSizeMainFilterKind, string>
		{
			{THoleSizeMainFilterKind.cfPrimitiveType, "Primitive Type"},
			{THoleSizeMainFilterKind.cfPlating, "Plating"},
			{THoleSizeMainFilterKind.cfOwnershipFilter, "Ownership"},
			{THoleSizeMainFilterKind.cfHoleType, "Hole Type"},
			{THoleSizeMainFilterKind.cfSelectionFilter, "Selection"}
		});

		public static readonly IReadOnlyDictionary<TClassificationField, string> cClassificationFieldNames = new ReadOnlyDictionary<TClassificationField, string>(new Dictionary<TClassificationField, string>
		{
			{TClassificationField.cfToolSize, "Hole Size"},
			{TClassificationField.cfLength, "Hole Length"},
			{TClassificationField.cfHoleType, "Hole Type"},
			{TClassificationField.cfPlated, "Plated"},
			{TClassificationField.cfLayerPair, "Drill Layer Pair"},
			{TClassificationField.cfViaorPad, "Via/Pad"},
			{TClassificationField.cfPadShape, "Pad Shape"},
			{TClassificationField.cfTemplate, "Template"},
			{TClassificationField.cfDescription, "Description"},
			{TClassificationField.cfHoleTolerance, "Hole Tolerance"},
			{TClassificationField.cfPTHTolerancePlus, "Hole Tolerance (+)"},
			{TClassificationField.cfPTHToleranceMinus, "Hole Tolerance (-)"},
			{TClassificationField.cfDrillType, "Drill Type"},
			{TClassificationField.cfViaStructureType, "Via Structure Type"},
			{TClassificationField.cfCounterHoleDepth, "Counterhole Depth"},
			{TClassificationField.cfCounterHoleAngle, "Counterhole Angle"}
		});

		/// <summary>
		/// Default classification fields, in this order. readonly fixes only the array reference,
		/// not its elements.
		/// </summary>
		public static readonly TClassificationField[] cDefaultUseFields = new[]
		{
			TClassificationField.cfToolSize,
			TClassificationField.cfLength,
			TClassificationField.cfHoleType,
			TClassificationField.cfPlated,
			TClassificationField.cfHoleCombinedTolerance,
			TClassificationField.cfDrillType,
			TClassificationField.cfViaStructureType
		};
	}
}
