/*
 * Extends the arc engine object with a secondary radius along Y, kept on the elliptical-arc data
 * object while the primary radius stays with the base arc. The secondary radius is fed to the base
 * through GetState_RadiusY, added to parameter updates and the field hash, and swapped with the
 * primary radius on quarter turns.
 */
using System.Collections.Generic;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Arc of an ellipse: the arc's radius runs along X and the secondary radius, stored on a
    /// SchDataEllipticalArc, along Y.
    /// </summary>
    public class SchEllipticalArc : SchArc, Rt_Schematic.ISch_EllipticalArc, IEllipticalArc
    {
        private SchDataEllipticalArc DataObject { get; }

        #region Construction

        protected SchEllipticalArc(SchDataEllipticalArc dataObject)
            : base(dataObject)
        {
            // Falls back to the container's data object when null is passed; DataObject stays null
            // if that is not a SchDataEllipticalArc.
            DataObject = dataObject ?? ((SchContainer)this).DataObject as SchDataEllipticalArc;
        }

        public static SchEllipticalArc Create(SchDataEllipticalArc dataObject)
        {
            var o = new SchEllipticalArc(dataObject);
            o.Init();
            return o;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataEllipticalArc);
        }

        #endregion

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eEllipticalArc;
        }

        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // Only SecondaryRadius is added here, with no getter passed; | keeps the base's result
            // without skipping this step.
            return base.SetFromParameters(parameters)
                | ParameterUtils.Process(parameters, "SecondaryRadius", SetState_SecondaryRadius);
        }

        public override void AddFieldsToHash(IList<string> parameters)
        {
            base.AddFieldsToHash(parameters);
            this.AddFieldToHash(parameters, "SecondaryRadius", DataObject.GetSecondaryRadius());
        }

        public int GetState_SecondaryRadius()
        {
            return DataObject.GetSecondaryRadius();
        }

        public void SetState_SecondaryRadius(int value)
        {
            DataObject.SetSecondaryRadius(value);
        }

        /// <summary>
        /// Any base code that asks for the Y radius gets the secondary radius, not the primary one.
        /// </summary>
        protected override int GetState_RadiusY()
        {
            return GetState_SecondaryRadius();
        }

        /// <summary>
        /// A quarter turn swaps the two radii along with the axes.
        /// </summary>
        public override void RotateBy90(rt_basic.TLocation centerLocation, TRotationBy90 rotateBy)
        {
            base.RotateBy90(centerLocation, rotateBy);
            if (rotateBy == TRotationBy90.eRotate90 || rotateBy == TRotationBy90.eRotate270)
            {
                // The primary radius goes through the arc's getter and setter and the secondary
                // through the data object; radii 40 and 25 become 25 and 40 after a 90 or 270
                // turn.
                int radius = GetState_Radius();
                SetState_Radius(DataObject.GetSecondaryRadius());
                DataObject.SetSecondaryRadius(radius);
            }
        }
    }
}
