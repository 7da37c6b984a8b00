/*
 * Narrows the base layer editor's rules for a standard stackup. The top and bottom electric layers
 * of a stack cannot be moved, and two of their properties cannot be edited. A rearranged stack is
 * rejected when a plane becomes its new outermost electric master layer, or when it has more than
 * 16 planes or 32 signal layers and that count did not drop. Before surface finish, bikini
 * coverlay or solder mask layers are inserted, both insertion overrides run the same two steps to
 * adjust the reference layer and the insert direction, then hand off to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.ExtensibleLibraries;
using Melnotro.Infrastructure.Extensions;
using Melnotro.LayerStackManager.Implementation.DataModel;
using Melnotro.LayerStackManager.Implementation.Editors;
using Melnotro.LayerStackManager.LayerSchema;
using Melnotro.LayerStackManager.Services;
namespace Melnotro.LayerStackManager.StandardStackup.Editors
{
    class StandardLayerEditor : LayerEditorBase
    {
        public StandardLayerEditor(IStackupDocumentInternal document) : base(document) { }
        /// <summary>
        /// Keeps the base decision for every property except ComponentPlacement and
        /// CopperOrientation. For those two, edit permission the base class granted is taken back
        /// when the layer is the stack's top or bottom electric layer. A refusal from the base
        /// class is never overturned.
        /// </summary>
        protected override bool CanEditPropertyImpl(IStackup stackup, ILayer layer, IPropertyMetadata property)
        {
            // Check can edit for base class.
            var canEditBase = base.CanEditPropertyImpl(stackup, layer, property);

            if (canEditBase)
            {
                // Check property Id is valid for layer.
                switch (property.Id.Name)
                {
                    case "ComponentPlacement":
                    case "CopperOrientation":
                        // Check layer is not top or bottom electric layer.
                        var layerStack = stackup.GetLayerStackInfo(layer.LayerId.StackId);
                        canEditBase = (layer != layerStack.TopElectricLayer) && (layer != layerStack.BotElectricLayer);
                        break;
                }
            }

            return canEditBase;
        }

        /// <summary>
        /// Counts the layers that match the predicate before and after the change, and rejects only
        /// a result that is over the maximum and did not shrink.
        /// </summary>
        bool IsValidLayerTypesCountTransformationValid(IReadOnlyCollection<ILayer> layersBefore, IReadOnlyCollection<ILayer> layersAfter, Func<ILayer, bool> layerTypePredicate, int maxCount)
        {
            var beforeCount = layersBefore.Count(layerTypePredicate);
            var afterCount = layersAfter.Count(layerTypePredicate);

            // Check if count exceedes maximum and has increased.
            if ((afterCount > maxCount) && (afterCount >= beforeCount))
            {
                // With a maximum of 16: going from 16 to 17 or from 17 to 17 is rejected, while
                // going from 18 to 17 is allowed, so a stack already over the limit may still move
                // toward it.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks planes against 16 first and signal layers against 32 only if the plane check
        /// passed.
        /// </summary>
        bool IsValidLayerTypesCountTransformationValid(IReadOnlyCollection<ILayer> layersBefore, IReadOnlyCollection<ILayer> layersAfter)
        {
            // Validate electric plane layers.
            if (IsValidLayerTypesCountTransformationValid(layersBefore, layersAfter, x => x.IsElectricPlane(), 16))
            {
                // Validate electric signal layers.
                return IsValidLayerTypesCountTransformationValid(layersBefore, layersAfter, x => x.IsElectricSignals(), 32);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// A layer pinned by the base class stays pinned; on top of that, the outermost electric
        /// layers are pinned as well.
        /// </summary>
        protected override bool IsLayerNotMovable(ILayerStackInfo stackInfo, ILayer layer)
        {
            if (base.IsLayerNotMovable(stackInfo, layer))
            {
                return true;
            }

            // Check this is not top or bottom electric layer.
            return ((stackInfo.TopElectricLayer == layer) || (stackInfo.BotElectricLayer == layer));
        }

        /// <summary>
        /// The checks run in order: base rules, new top electric layer, new bottom electric layer,
        /// then layer counts, and the first failure rejects the change.
        /// </summary>
        protected override bool IsLayerStackTransformationValid(ILayerStackInfo stackInfoBefore, ILayerStackInfo stackInfoAfter)
        {
            // Check base validation.
            if (!base.IsLayerStackTransformationValid(stackInfoBefore, stackInfoAfter))
            {
                return false;
            }
            // Forbid shifting of top element of the stack on electric plane layer.
            var topLayer = GetMasterTopLayer(stackInfoAfter);
            // Rejects only when the top electric master layer changed identity and the new one is
            // a plane; a plane already at the top is left alone, and a stack with no electric
            // layers (null) passes.
            if ((GetMasterTopLayer(stackInfoBefore) != topLayer) && (topLayer != null) && topLayer.IsElectricPlane())
            {
                return false;
            }

            // Forbid shifting of bottom element of the stack on electric plane layer.
            var botLayer = GetMasterBottomLayer(stackInfoAfter);
            if ((GetMasterBottomLayer(stackInfoBefore) != botLayer) && (botLayer != null) && (botLayer.IsElectricPlane()))
            {
                return false;
            }

            // Validate plane and signal layer counts.
            if (!IsValidLayerTypesCountTransformationValid(stackInfoBefore.MasterLayers, stackInfoAfter.MasterLayers))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The type metadata decides which adjustments run; any other layer type reaches the base
        /// insert unchanged.
        /// </summary>
        protected override ILayer InsertDefaultLayerOperation(StackupDataModel stackupDataModel, string name, Guid layerTypeId, Guid stackId, Guid? refLayerId, bool insertBefore)
        {
            var metadata = Document.LayerSchema.GetTypeMetadata(layerTypeId);
            if (metadata.IsSurfaceFinish())
            {
                // May flip insertBefore through ref, so the bikini step and the base call both see
                // the adjusted direction.
                refLayerId = ModifyReferenceLayer(stackupDataModel, stackId, refLayerId, ref insertBefore);
            }

            if ((metadata.IsBikiniCoverlay()) || (metadata.IsSolderMask()))
            {
                refLayerId = ModifyBikiniReferenceLayer(stackupDataModel, stackId, refLayerId, insertBefore);
            }

            return base.InsertDefaultLayerOperation(stackupDataModel, name, layerTypeId, stackId, refLayerId, insertBefore);
        }

        /// <summary>
        /// Applies the same reference-layer adjustments as InsertDefaultLayerOperation before the
        /// base implementation inserts the layer.
        /// </summary>
        protected override ILayer InsertDefaultLayerImpl(StackupDataModel stackupDataModel, string name, Guid layerTypeId, Guid stackId, Guid? refLayerId, bool insertBefore, bool supressNotification = false)
        {
            var metadata = Document.LayerSchema.GetTypeMetadata(layerTypeId);
            if (metadata.IsSurfaceFinish())
            {
                refLayerId = ModifyReferenceLayer(stackupDataModel, stackId, refLayerId, ref insertBefore);
            }

            if ((metadata.IsBikiniCoverlay()) || (metadata.IsSolderMask()))
            {
                refLayerId = ModifyBikiniReferenceLayer(stackupDataModel, stackId, refLayerId, insertBefore);
            }

            return base.InsertDefaultLayerImpl(stackupDataModel, name, layerTypeId, stackId, refLayerId, insertBefore);
        }

        /// <summary>
        /// Leaves the reference unchanged unless it is an isolation prepreg. In that case the
        /// direction is reversed and the reference moves to the neighbouring layer on the other
        /// side. For example, inserting before a prepreg becomes inserting after the layer returned
        /// by GetLayerAbove(true).
        /// </summary>
        Guid? ModifyReferenceLayer(StackupDataModel stackupDataModel, Guid stackId, Guid? refLayerId, ref bool insertBefore)
        {
            if (refLayerId.HasValue == false)
            {
                // With no reference layer, null is returned and nothing more is looked up.
                return null;
            }

            var stack = stackupDataModel.Stackup.Stacks.Dictionary.GetOrDefault(stackId);
            if (stack != null)
            {
                var refLayer = stack.Layers.GetByKey(refLayerId.Value);

                if (refLayer.IsIsolationCore())
                {
                    return refLayerId;
                }
                else if (refLayer.IsIsolationPrepreg())
                {
                    insertBefore = !insertBefore;
                    // When the prepreg has no neighbour on that side, null is returned as the
                    // reference.
                    return insertBefore ? refLayer.GetLayerBelow(true)?.Id : refLayer.GetLayerAbove(true)?.Id;
                }
                else
                {
                    return refLayerId;
                }
            }

            return refLayerId;
        }

        /// <summary>
        /// Chooses where a coverlay or solder mask goes. The top and bottom anchors are the first
        /// and last non-overlay layers of the stack; if no such layer exists, the outermost
        /// electric master layers are used. Without a reference, the new layer goes before the top
        /// anchor or after the bottom anchor. A reference left unchanged by the stack lookup is
        /// returned as given.
        /// </summary>
        Guid? ModifyBikiniReferenceLayer(StackupDataModel stackupDataModel, Guid stackId, Guid? refLayerId,
            bool insertBefore)
        {
            var stack = stackupDataModel.Stackup.Stacks.Dictionary.GetOrDefault(stackId);
            if (stack != null)
            {
                var nonOverlayLayers = stack.LayerStackInfo.AllLayers.FirstOrDefault(x => !x.IsOverlay());
                // Falls back to the first electric master layer only when every layer in AllLayers
                // is an overlay, or there are no layers at all.
                var topLayer = nonOverlayLayers ?? GetMasterTopLayer(stack.LayerStackInfo);
                nonOverlayLayers = stack.LayerStackInfo.AllLayers.LastOrDefault(x => !x.IsOverlay());
                var botLayer = nonOverlayLayers ?? GetMasterBottomLayer(stack.LayerStackInfo);

                if (refLayerId.HasValue)
                {
                    var refLayer = stack.LayerStackInfo.GetLayer(refLayerId.Value);
                    // A smaller master index means higher in the stack, so comparing indices tells
                    // whether the reference lies outside the anchors.
                    var refLayerIx = stack.LayerStackInfo.GetMasterLayerIndex(refLayerId);
                    var topLayerIx = stack.LayerStackInfo.GetMasterLayerIndex(topLayer);
                    var botLayerIx = stack.LayerStackInfo.GetMasterLayerIndex(botLayer);

                    if ((refLayerIx < topLayerIx) && !insertBefore && !refLayer.IsSolderMask() && !refLayer.IsBikiniCoverlay())
                    {
                        // A reference above the top that is not mask or coverlay and is inserted
                        // after stays as given when no top solder mask exists. Otherwise the
                        // top layer is returned.
                        return stack.LayerStackInfo.TopSolderMaskLayer != null ? topLayer.Id : refLayerId;
                    }
                    else if ((botLayerIx < refLayerIx) && insertBefore && !refLayer.IsSolderMask() && !refLayer.IsBikiniCoverlay()) 
                    {
                        // This mirrors the top case: a reference below the bottom anchor that is
                        // inserted before, and is not a mask or coverlay, stays as given unless a
                        // bottom solder mask exists.
                        return stack.LayerStackInfo.BotSolderMaskLayer != null ? botLayer.Id : refLayerId;
                    }
                    else
                    {
                        // For example, a solder mask reference with insertBefore true always
                        // yields the top anchor, wherever that mask sits.
                        return insertBefore ? topLayer.Id : botLayer.Id;
                    }
                }
                else
                {
                    return insertBefore ? topLayer.Id : botLayer.Id;
                }
            }
            return refLayerId;
        }

        /// <summary>
        /// Returns the first or last electric master layer, or null when the stack has no electric
        /// master layers.
        /// </summary>
        ILayer GetMasterTopLayer(ILayerStackInfo stack) { return stack.MasterLayers.Where(l => l.IsElectric()).ToList().FirstOrDefault(); }
        ILayer GetMasterBottomLayer(ILayerStackInfo stack) { return stack.MasterLayers.Where(l => l.IsElectric()).ToList().LastOrDefault(); }
    }
}
