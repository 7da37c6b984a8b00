namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack.PadStack
{
    using System;

    using RT_PCB;

    using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
    using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Properties;

    using Basic;

    /// <summary>
    /// Represents the shape identifier.
    /// </summary>
    internal class ShapeId
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeId"/> class.
        /// </summary>
        /// <param name="id">
        /// The identifier.
        /// </param>
        /// <param name="idType">
        /// The identifier type.
        /// </param>
        public ShapeId(ValueType id, Type idType)
        {
            // The id is stored boxed together with its enum type, so equal numeric values from
            // different enums stay distinct shapes.
            this.Id     = id;
            this.IdType = idType;
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        public ValueType Id { get; }

        /// <summary>
        /// Gets the identifier type.
        /// </summary>
        public Type IdType { get; }

        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to the current <see cref="ShapeId"/>.
        /// </summary>
        /// <param name="obj">
        /// The <see cref="object"/> to compare with the current <see cref="ShapeId"/>.
        /// </param>
        public override bool Equals(object obj)
        {
            // Any object that is not a ShapeId, including null, compares unequal.
            return (obj is ShapeId shapeId) && this.Equals(shapeId);
        }

        /// <summary>
        /// Determines whether the specified <see cref="ShapeId"/> is equal to the current <see cref="ShapeId"/>.
        /// </summary>
        /// <param name="other">
        /// The <see cref="ShapeId"/> to compare with the current <see cref="ShapeId"/>.
        /// </param>
        protected bool Equals(ShapeId other)
        {
            // object.Equals compares the boxed enum values by value, so two separately boxed
            // copies of the same member are equal; the type check keeps members of different enums
            // with the same number apart.
            return object.Equals(this.Id, other.Id) && this.IdType == other.IdType;
        }

        /// <summary>
        /// Serves as the default hash function.
        /// </summary>
        public override int GetHashCode()
        {
            // Combines both parts so the hash agrees with Equals; ids that match only in number
            // but differ in enum type usually hash differently.
            return ((this.Id != null ? this.Id.GetHashCode() : 0) * 397) ^ (this.IdType != null ? this.IdType.GetHashCode() : 0);
        }
    }

    /// <summary>
    /// Represents the shape service.
    /// </summary>
    internal partial class ShapeService
    {
        /// <summary>
        /// The get copper shape identifier.
        /// </summary>
        /// <param name="pad">
        /// The pad.
        /// </param>
        /// <param name="layer">
        /// The layer.
        /// </param>
        public ShapeId GetCopperShapeId(PcbPadDataObject pad, TV7_Layer layer)
        {
            // Boxed up front because the id may later be replaced with a value of a different enum
            // type.
            var shape = (ValueType)pad.GetStackShapeOnLayer(layer);
            var type = typeof(TShape);

            // Only a custom shape carries a meaningful sub-kind; for every other shape the stack
            // shape itself is the id.
            if (shape.Equals(TShape.eCustom))
            {
                var subkind = pad.GetCustomShapeKind(layer);
                // A custom shape with no sub-kind keeps the plain custom id, which
                // GetIsCustomShape also treats as a free-form shape.
                if (subkind != TShapeSubKind.eNone)
                {
                    if (subkind == TShapeSubKind.eSubKindRoundRectangle)
                    {
                        // A custom rounded rectangle with partly selected corners is reported as
                        // the regular rounded-rectangular shape, so both forms show as one entry.
                        shape = TShape.eRoundRectangular;
                    }
                    else
                    {
                        // Other sub-kinds such as donut or chamfered rectangle become the id,
                        // tagged with the sub-kind enum type so GetShapeName looks them up in the
                        // right list.
                        shape = subkind;
                        type  = typeof(TShapeSubKind);
                    }
                }
            }

            return new ShapeId(shape, type);
        }

        /// <summary>
        /// The get paste solder shape identifier.
        /// </summary>
        /// <param name="pad">
        /// The pad.
        /// </param>
        /// <param name="layer">
        /// The layer.
        /// </param>
        public ShapeId GetPasteSolderShapeId(PcbPadDataObject pad, TV7_Layer layer)
        {
            // Paste and solder reuse the copper shape, except that a round shape is replaced by
            // its mask expansion mode.
            var shapeId = this.GetCopperShapeId(pad, layer);

            // A round shape becomes a rule-based or manual expansion entry; SetPasteSolderShapeId
            // maps that entry back to a round shape.
            return (shapeId.IdType != typeof(TShape) || !shapeId.Id.Equals(TShape.eRound)) ? shapeId :
                new ShapeId(pad.GetMaskExpansionMode(layer), typeof(TMaskExpansionMode));
        }

        /// <summary>
        /// The set copper shape identifier.
        /// </summary>
        /// <param name="pad">
        /// The pad.
        /// </param>
        /// <param name="shapeId">
        /// The shape identifier.
        /// </param>
        /// <param name="layer">
        /// The layer.
        /// </param>
        public void SetCopperShapeId(PcbPadDataObject pad, ShapeId shapeId, TV7_Layer layer)
        {
            // Splits the id back into a stack shape and a sub-kind, so one combined choice can
            // drive both pad settings.
            this.GetRegularShapeParametersByShapeId(shapeId, out TShape shape, out TShapeSubKind subkind);

            // When we change shape to Rounded Rectangular we select all the corners.
            if ((shape == TShape.eRoundRectangular) || (subkind == TShapeSubKind.eSubKindRoundRectangle))
            {
                // Corners are selected before the shape is set, so the new rounded rectangle
                // starts with all four corners rounded.
                pad.SetCustomShapeUpperRightCornerSelectedOnLayer(layer, true);
                pad.SetCustomShapeUpperLeftCornerSelectedOnLayer(layer, true);
                pad.SetCustomShapeLowerLeftCornerSelectedOnLayer(layer, true);
                pad.SetCustomShapeLowerRightCornerSelectedOnLayer(layer, true);
            }

            // The sub-kind is written before the stack shape, so the shape is never set while a
            // stale sub-kind from the previous choice remains.
            pad.SetCustomShapeKind(layer, subkind);
            pad.SetShapeStackOnLayer(layer, shape);
        }

        /// <summary>
        /// The set paste solder shape identifier.
        /// </summary>
        /// <param name="pad">
        /// The pad.
        /// </param>
        /// <param name="shapeId">
        /// The shape identifier.
        /// </param>
        /// <param name="layer">
        /// The layer.
        /// </param>
        public void SetPasteSolderShapeId(PcbPadDataObject pad, ShapeId shapeId, TV7_Layer layer)
        {
            // An expansion-mode id always stands for a round paste or solder shape with no
            // sub-kind, plus the chosen mode.
            if (shapeId.IdType == typeof(TMaskExpansionMode))
            {
                // The shape is set before the mode, as the mode is read back only while the shape
                // is round.
                pad.SetShapeForPasteAndSolder(layer, TShape.eRound, TShapeSubKind.eNone);
                pad.SetMaskExpansionMode(layer, (TMaskExpansionMode)shapeId.Id);
            }
            else
            {
                this.GetRegularShapeParametersByShapeId(shapeId, out TShape shape, out TShapeSubKind subkind);

                pad.SetShapeForPasteAndSolder(layer, shape, subkind);
            }
        }

        /// <summary>
        /// The get shape name.
        /// </summary>
        /// <param name="shapeId">
        /// The shape identifier.
        /// </param>
        public string GetShapeName(ShapeId shapeId)
        {
            // Each enum type is checked separately, because equal numbers mean different shapes in
            // different enums.
            if (shapeId.IdType == typeof(TShape))
            {
                switch ((TShape)shapeId.Id)
                {
                    case TShape.eOctagonal:
                        return Resources.PadShape_Octagonal;

                    case TShape.eRectangular:
                        return Resources.PadShape_Rectangular;

                    case TShape.eRounded:
                        return Resources.PadShape_Rounded;

                    case TShape.eRoundRectangular:
                        return Resources.PadShape_RoundedRectangular;

                    case TShape.eCustom:
                        return Resources.PadShape_CustomShape;
                }
            }

            // Sub-kinds not listed here, including the plain rounded rectangle that
            // GetCopperShapeId folds into the regular shape, fall through to the exception.
            if (shapeId.IdType == typeof(TShapeSubKind))
            {
                switch ((TShapeSubKind)shapeId.Id)
                {
                    case TShapeSubKind.eSubKindDonut:
                        return Resources.PadShape_Donut;

                    case TShapeSubKind.eSubKindRoundRectangleAngledEdge:
                        return Resources.PadShape_ChamferedRectangle;
                }
            }

            if (shapeId.IdType == typeof(TExtendedHoleType))
            {
                switch ((TExtendedHoleType)shapeId.Id)
                {
                    case TExtendedHoleType.eExtendedHoleRound:
                        return Resources.PadShape_RoundHole;

                    case TExtendedHoleType.eExtendedHoleSquare:
                        return Resources.PadShape_SquareHole;

                    case TExtendedHoleType.eExtendedHoleSlot:
                        return Resources.PadShape_SlotHole;
                }
            }

            if (shapeId.IdType == typeof(TMaskExpansionMode))
            {
                switch ((TMaskExpansionMode)shapeId.Id)
                {
                    case TMaskExpansionMode.eMaskExpansion_Rule_Based:
                        return Resources.BoardParameters_ExpansionRule;

                    case TMaskExpansionMode.eMaskExpansion_Manual:
                        return Resources.BoardParameters_ExpansionManual;
                }
            }

            // Reached for any id type or value without a display name, including a round shape,
            // which callers show as an expansion mode.
            throw new ArgumentException(@"Unsupported shape");
        }

        /// <summary>
        /// The is custom shape.
        /// </summary>
        /// <param name="pad">
        /// The pad.
        /// </param>
        /// <param name="layer">
        /// The layer.
        /// </param>
        public bool GetIsCustomShape(PcbPadDataObject pad, TV7_Layer layer)
        {
            // True only for a free-form custom shape; custom shapes with a sub-kind are reported
            // by their own checks.
            return (pad.GetStackShapeOnLayer(layer) == TShape.eCustom) && (pad.GetCustomShapeKind(layer) == TShapeSubKind.eNone);
        }

        /// <summary>
        /// The is donut shape.
        /// </summary>
        /// <param name="pad">
        /// The pad.
        /// </param>
        /// <param name="layer">
        /// The layer.
        /// </param>
        public bool GetIsDonutShape(PcbPadDataObject pad, TV7_Layer layer)
        {
            return (pad.GetStackShapeOnLayer(layer) == TShape.eCustom) && (pad.GetCustomShapeKind(layer) == TShapeSubKind.eSubKindDonut);
        }

        /// <summary>
        /// The is shape with corners.
        /// </summary>
        /// <param name="pad">
        /// The pad.
        /// </param>
        /// <param name="layer">
        /// The layer.
        /// </param>
        public bool GetIsShapeWithCorners(PcbPadDataObject pad, TV7_Layer layer)
        {
            // Rounded corners exist on the regular rounded rectangle and on the custom rounded and
            // chamfered sub-kinds.
            var shape = pad.GetStackShapeOnLayer(layer);
            if (shape == TShape.eRoundRectangular)
            {
                return true;
            }

            if (shape == TShape.eCustom)
            {
                var subkind = pad.GetCustomShapeKind(layer);
                return (subkind == TShapeSubKind.eSubKindRoundRectangle) || (subkind == TShapeSubKind.eSubKindRoundRectangleAngledEdge);
            }

            return false;
        }

        /// <summary>
        /// The is rule expansion shape.
        /// </summary>
        /// <param name="pad">
        /// The pad.
        /// </param>
        /// <param name="layer">
        /// The layer.
        /// </param>
        public bool GetIsRuleExpansionShape(PcbPadDataObject pad, TV7_Layer layer)
        {
            // Matches the case GetPasteSolderShapeId reports as the rule-based expansion entry.
            return (pad.GetStackShapeOnLayer(layer) == TShape.eRound) && (pad.GetMaskExpansionMode(layer) == TMaskExpansionMode.eMaskExpansion_Rule_Based);
        }

        /// <summary>
        /// The setup rounded rectangle shape sub type according to selected corners.
        /// </summary>
        /// <param name="pad">
        /// The pad.
        /// </param>
        /// <param name="layer">
        /// The layer.
        /// </param>
        /// <param name="allCornersAreSelected">
        /// Are all corners selected.
        /// </param>
        /// <param name="setCornerSelectionAction">
        /// Set corner selection action.
        /// </param>
        public void SetupRoundedRectangleShapeSubTypeAccordingToSelectedCorners(PcbPadDataObject pad, TV7_Layer layer, bool allCornersAreSelected, Action setCornerSelectionAction)
        {
            // A chamfered rectangle keeps its sub-kind whatever corners are chosen; only the
            // corner selection changes.
            if ((pad.GetStackShapeOnLayer(layer) == TShape.eCustom) && (pad.GetCustomShapeKind(layer) == TShapeSubKind.eSubKindRoundRectangleAngledEdge))
            {
                setCornerSelectionAction();
                pad.SetCustomShapeKind(layer, TShapeSubKind.eSubKindRoundRectangleAngledEdge);
                pad.SetShapeStackOnLayer(layer, TShape.eCustom);
            }
            else if (allCornersAreSelected)
            {
                // With every corner selected, the shape becomes the regular rounded rectangle and
                // the stored sub-kind is left as it is.
                setCornerSelectionAction();
                pad.SetShapeStackOnLayer(layer, TShape.eRoundRectangular);
            }
            else
            {
                // With only some corners selected, the shape must be the custom rounded-rectangle
                // sub-kind; the sub-kind is set before the corners are applied and the shape last.
                pad.SetCustomShapeKind(layer, TShapeSubKind.eSubKindRoundRectangle);
                setCornerSelectionAction();
                pad.SetShapeStackOnLayer(layer, TShape.eCustom);
            }
        }
    }
}
