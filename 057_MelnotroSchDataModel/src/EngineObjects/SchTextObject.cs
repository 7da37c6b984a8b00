/*
 * Caches the own bounding rectangle of text-bearing graphical objects, filling it through the
 * subclass's CalculateBoundingRectangle. The cache is marked invalid when the location really
 * changes, on rotation, mirroring and bounds invalidation, and when a subclass reports a changed
 * value through InvalidateTextRectIfNotEqual. Copies carry both the rectangle and its valid flag
 * to the target.
 */
using Melnotro.Sch.Base.Debug;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Objects;
using NLog;
using RT_ProductFeatureInterfaces;
using SCHInterfaces;
using rt_basic;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    public abstract class SchTextObject : SchGraphicalObject
    {
        protected SchTextObject(SchDataGraphicalObject dataObject) : base(dataObject)
        {
            
        }

        protected override void CopyFieldsTo(SchBasicContainer container)
        {
            base.CopyFieldsTo(container);
            
            if (container is SchTextObject textObject)
            {
                // Copying the flag together with the rectangle means a copy never treats a stale
                // rectangle as valid.
                textObject.boundingRectValid = boundingRectValid;
                textObject.boundingRect = boundingRect;
            }
        }

        protected abstract Basic.TCoordRect CalculateBoundingRectangle();

        /// <summary>
        /// Subclasses pass the old and new value of a field; object.Equals treats two nulls as
        /// equal and compares boxed values by value, so setting the same value keeps the cache.
        /// </summary>
        protected void InvalidateTextRectIfNotEqual(object o1, object o2)
        {
            if (boundingRectValid)
            {
                if (!object.Equals(o1, o2))
                {
                    boundingRectValid = false;
                }
            }
        }

        protected override void InvalidateTextRect()
        {
            boundingRectValid = false;
        }

        public override void InvalidateBoundsRect(bool withChildren)
        {
            base.InvalidateBoundsRect(withChildren);
            boundingRectValid = false;
        }

        public sealed override Basic.TCoordRect GetState_OwnBoundingRectangle()
        {
            // With the performance option off, the cache is bypassed and the rectangle is
            // recomputed on every call.
            if(!boundingRectValid || !ExtraPerformanceOptimizations)
            {
                boundingRect = CalculateBoundingRectangle();
                boundingRectValid = true;
            }
            else if (DebugAdapterBase.Instance.BoundingRectangleChecking)
            {
                // Debug check: recompute even though the cache is valid, log any mismatch with
                // both corner pairs, and keep the fresh value.
                Basic.TCoordRect currentBoundingRect = CalculateBoundingRectangle();
                if (!GeometryUtils.RectangleEqualRectangle(currentBoundingRect, boundingRect))
                {
                    Logger.Error($"Bounding rects are different. Current: ( {currentBoundingRect.Left} , {currentBoundingRect.Bottom} ) ; ( " +
                        $"{currentBoundingRect.Right} , {currentBoundingRect.Top} ) cached: ( {boundingRect.Left} , {boundingRect.Bottom} ) ; ( " +
                            $"{boundingRect.Right} , {boundingRect.Top} )");
                }

                boundingRect = currentBoundingRect;
            }
            return boundingRect;
        }

        public override void SetState_Location(TLocation location)
        {
            // Equal locations keep the cached rectangle; only a real move clears it.
            if (!GeometryUtils.LocationsEqual(GetState_Location(), location))
                InvalidateTextRect();
            base.SetState_Location(location);
        }

        public override void RotateBy90(TLocation centerLocation, Rt_Schematic.TRotationBy90 rotateBy)
        {
            base.RotateBy90(centerLocation, rotateBy);
            InvalidateTextRect();
        }

        public override void Mirror(TLocation axisLocation)
        {
            base.Mirror(axisLocation);
            InvalidateTextRect();
        }

        /// <summary>
        /// Resolved once, when the static initializer runs, so every text object shares the value
        /// read at that moment.
        /// </summary>
        private static bool ExtraPerformanceOptimizations { get; } = IoCProvider.Resolve<ISchematicFeatures>().ExtraPerformanceOptimizations();
        private static readonly Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        private bool boundingRectValid;
        private Basic.TCoordRect boundingRect;
    }
}
