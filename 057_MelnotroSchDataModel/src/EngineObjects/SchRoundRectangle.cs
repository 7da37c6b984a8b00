/*
 * Adds X and Y corner radii to a rectangle, stored on a SchDataRoundRectangle held in a private
 * field that shadows the base data object. The radii are set from a parameter dictionary and
 * written to the hash field list as integers under the same keys, after the rectangle's own. A 90
 * or 270 degree rotation exchanges the two radii after the base rotation; any other rotation
 * leaves them.
 */
using System.Collections.Generic;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Rectangle with rounded corners; the X and Y corner radii are stored on a
    /// SchDataRoundRectangle.
    /// </summary>
    public class SchRoundRectangle : SchRectangle, Rt_Schematic.ISch_RoundRectangle, IRoundRectangle
    {
        private SchDataRoundRectangle DataObject { get; }

        #region Construction

        protected SchRoundRectangle(SchDataRoundRectangle dataObject)
            : base(dataObject)
        {
            // With no data object passed, the SchContainer base's one is cast to
            // SchDataRoundRectangle; another type leaves the field null.
            DataObject = dataObject ?? ((SchContainer)this).DataObject as SchDataRoundRectangle;
        }

        public static SchRoundRectangle Create(SchDataRoundRectangle dataObject)
        {
            var o = new SchRoundRectangle(dataObject);
            o.Init();
            return o;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataRoundRectangle);
        }

        #endregion

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eRoundRectangle;
        }

        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // | so the Y radius is still applied when an earlier step returned true.
            return base.SetFromParameters(parameters)
                | ParameterUtils.Process(parameters, "CornerXRadius", SetState_CornerXRadius)
                | ParameterUtils.Process(parameters, "CornerYRadius", SetState_CornerYRadius);
        }

        public override void AddFieldsToHash(IList<string> parameters)
        {
            base.AddFieldsToHash(parameters);
            this.AddFieldToHash(parameters, "CornerXRadius", DataObject.GetCornerXRadius());
            this.AddFieldToHash(parameters, "CornerYRadius", DataObject.GetCornerYRadius());
        }

        public int GetState_CornerXRadius()
        {
            return DataObject.GetCornerXRadius();
        }

        public void SetState_CornerXRadius(int value)
        {
            DataObject.SetCornerXRadius(value);
        }

        public int GetState_CornerYRadius()
        {
            return DataObject.GetCornerYRadius();
        }

        public void SetState_CornerYRadius(int value)
        {
            DataObject.SetCornerYRadius(value);
        }

        /// <summary>
        /// A quarter turn swaps the two radii along with the sides.
        /// </summary>
        public override void RotateBy90(rt_basic.TLocation centerLocation, TRotationBy90 rotateBy)
        {
            base.RotateBy90(centerLocation, rotateBy);
            // Example: X radius 4 and Y radius 10 rotated by eRotate90Degrees become X 10 and Y 4;
            // any other value keeps 4 and 10.
            if (rotateBy == TRotationBy90.eRotate90Degrees || rotateBy == TRotationBy90.eRotate270Degrees)
            {
                // X is saved first because it is overwritten before Y is set.
                int xRadius = DataObject.GetCornerXRadius();
                DataObject.SetCornerXRadius(DataObject.GetCornerYRadius());
                DataObject.SetCornerYRadius(xRadius);
            }
        }
    }
}
