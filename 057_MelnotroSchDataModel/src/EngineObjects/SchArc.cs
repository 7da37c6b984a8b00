using System.Collections.Generic;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Preferences;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Circular arc around the location, from the start angle to the end angle in degrees
    /// counter-clockwise; radius, angles and line width are stored on a SchDataArc.
    /// </summary>
    public class SchArc : SchGraphicalObject, Rt_Schematic.ISch_Arc, IArc
    {
        #region -- Properties

        private SchDataArc DataObject
        {
            get;
        }

        #endregion

        #region -- Constructors

        /// <summary>
        /// A null dataObject falls back to the data object the base container already holds.
        /// </summary>
        protected SchArc(SchDataArc dataObject)
            : base(dataObject)
        {
            DataObject = dataObject ?? ((SchContainer)this).DataObject as SchDataArc;
        }

        public static SchArc Create(SchDataArc dataObject)
        {
            var schArc = new SchArc(dataObject);
            schArc.Init();
            return schArc;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataArc);
        }

        protected override void Init()
        {
            base.Init();
            SetState_Default(SchDataPreferences.Instance.GetDefaultUnitSystem(), isNewObject: true, CreatedByDataObject);
        }

        #endregion

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eArc;
        }

        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // The non-short-circuit | makes every parameter get processed even after an earlier
            // one reports a change.
            return base.SetFromParameters(parameters)
                   | ParameterUtils.Process(parameters, "Radius", SetState_Radius)
                   | ParameterUtils.Process(parameters, "StartAngle", (double v) => SetState_StartAngle(v))
                   | ParameterUtils.Process(parameters, "EndAngle", (double v) => SetState_EndAngle(v))
                   | ParameterUtils.Process(parameters, "LineWidth", (int v) => SetState_LineWidth((TSize)v));
        }

        public override void AddFieldsToHash(IList<string> parameters)
        {
            base.AddFieldsToHash(parameters);
            this.AddFieldToHash(parameters, "Radius", DataObject.GetRadius());
            this.AddFieldToHash(parameters, "StartAngle", DataObject.GetStartAngle());
            this.AddFieldToHash(parameters, "EndAngle", DataObject.GetEndAngle());
            this.AddFieldToHash(parameters, "LineWidth", (int)DataObject.GetLineWidth());
        }

        #region -- Getters and setters

        public int GetState_Radius()
        {
            return DataObject.GetRadius();
        }

        public void SetState_Radius(int value)
        {
            DataObject.SetRadius(value);
        }

        public double GetState_StartAngle()
        {
            return DataObject.GetStartAngle();
        }

        public void SetState_StartAngle(double value)
        {
            DataObject.SetStartAngle(value);
        }

        public double GetState_EndAngle()
        {
            return DataObject.GetEndAngle();
        }

        public void SetState_EndAngle(double value)
        {
            DataObject.SetEndAngle(value);
        }

        public TSize GetState_LineWidth()
        {
            return DataObject.GetLineWidth();
        }

        public void SetState_LineWidth(TSize value)
        {
            DataObject.SetLineWidth(value);
        }

        /// <summary>
        /// The radius along Y; a circular arc has the same radius both ways.
        /// </summary>
        protected virtual int GetState_RadiusY()
        {
            return GetState_Radius();
        }

        #endregion

        #region -- Geometry

        /// <summary>
        /// The box of the whole circle (or ellipse) the arc lies on.
        /// </summary>
        public override Basic.TCoordRect GetState_OwnBoundingRectangle()
        {
            TLocation location = GetState_Location();
            int radiusX = GetState_Radius();
            int radiusY = GetState_RadiusY();
            return new Basic.TCoordRect
            {
                Left = location.X - radiusX,
                Bottom = location.Y - radiusY,
                Right = location.X + radiusX,
                Top = location.Y + radiusY
            };
        }

        /// <summary>
        /// The center turns about the given point and both angles turn with it, kept in 0..360.
        /// </summary>
        public override void RotateBy90(TLocation centerLocation, TRotationBy90 rotateBy)
        {
            base.RotateBy90(centerLocation, rotateBy);
            double delta = 90.0 * (int)rotateBy;
            DataObject.SetStartAngle(NormalizeAngle(DataObject.GetStartAngle() + delta));
            DataObject.SetEndAngle(NormalizeAngle(DataObject.GetEndAngle() + delta));
        }

        /// <summary>
        /// A mirror across a vertical axis reverses the sweep: the new start is the mirrored old end.
        /// </summary>
        public override void Mirror(TLocation axisLocation)
        {
            base.Mirror(axisLocation);
            double startAngle = DataObject.GetStartAngle();
            DataObject.SetStartAngle(NormalizeAngle(180.0 - DataObject.GetEndAngle()));
            DataObject.SetEndAngle(NormalizeAngle(180.0 - startAngle));
        }

        private static double NormalizeAngle(double angle)
        {
            angle %= 360.0;
            return angle < 0 ? angle + 360.0 : angle;
        }

        #endregion
    }
}
