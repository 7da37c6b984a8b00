/*
 * Straight line between the location and the corner, read and written through the SchDataLine kept
 * in this class's own DataObject. Create builds the line and Init applies the preference defaults.
 * Moving, rotating and mirroring act on both ends together, so the line keeps its shape.
 * Parameters and hash fields add width, style and corner to the base set.
 */
using System;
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
    /// Straight line from the location to the corner, with line width and style, all stored on a
    /// SchDataLine.
    /// </summary>
    public class SchLine : SchGraphicalObject, Rt_Schematic.ISch_Line, ISchLine
    {
        #region -- Properties

        /// <summary>
        /// This private property hides the inherited DataObject inside this class. It is set only
        /// in the constructor, so it keeps that object for the line's whole life.
        /// </summary>
        private SchDataLine DataObject
        {
            get;
        }

        #endregion

        #region -- Constructors

        /// <summary>
        /// A null dataObject falls back to the data object the base container already holds.
        /// </summary>
        protected SchLine(SchDataLine dataObject)
            : base(dataObject)
        {
            // The cast reaches the DataObject seen through SchContainer, not the private property
            // declared here, which is still unset at this point.
            DataObject = dataObject ?? ((SchContainer)this).DataObject as SchDataLine;
        }

        public static SchLine Create(SchDataLine dataObject)
        {
            var schLine = new SchLine(dataObject);
            schLine.Init();
            return schLine;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            // Anything that is not a SchDataLine becomes null through as, and the constructor then
            // uses the base container's data object.
            return Create(dataObject as SchDataLine);
        }

        protected override void Init()
        {
            base.Init();
            // Defaults come from the preferences' default unit system rather than any document's,
            // and isNewObject is always true here.
            SetState_Default(SchDataPreferences.Instance.GetDefaultUnitSystem(), isNewObject: true, CreatedByDataObject);
        }

        #endregion

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eLine;
        }

        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // The non-short-circuit | makes every parameter get processed even after an earlier
            // one reports a change.
            return base.SetFromParameters(parameters)
                   | ParameterUtils.Process(parameters, "LineWidth", (int v) => SetState_LineWidth((TSize)v))
                   | ParameterUtils.Process(parameters, "LineStyle", (int v) => SetState_LineStyle((TLineStyle)v));
        }

        public override void AddFieldsToHash(IList<string> parameters)
        {
            base.AddFieldsToHash(parameters);
            // The corner and the enum values are read straight from the data object, so an
            // override of the virtual GetState_Corner does not change the hash. A corner at (300,
            // 400) adds "Corner.X=300" and "Corner.Y=400" after the base fields.
            this.AddFieldToHash(parameters, "Corner.X", DataObject.GetCorner().X);
            this.AddFieldToHash(parameters, "Corner.Y", DataObject.GetCorner().Y);
            // Width and style are hashed as integers, not as enum names.
            this.AddFieldToHash(parameters, "LineWidth", (int)DataObject.GetLineWidth());
            this.AddFieldToHash(parameters, "LineStyle", (int)DataObject.GetLineStyle());
        }

        #region -- Getters and setters

        /// <summary>
        /// MoveByXY, RotateBy90, Mirror and the bounding rectangle all read the corner through this
        /// virtual method.
        /// </summary>
        public virtual TLocation GetState_Corner()
        {
            return DataObject.GetCorner();
        }

        public void SetState_Corner(TLocation value)
        {
            DataObject.SetCorner(value);
        }

        public TSize GetState_LineWidth()
        {
            return DataObject.GetLineWidth();
        }

        public void SetState_LineWidth(TSize value)
        {
            DataObject.SetLineWidth(value);
        }

        public TLineStyle GetState_LineStyle()
        {
            return DataObject.GetLineStyle();
        }

        public void SetState_LineStyle(TLineStyle value)
        {
            DataObject.SetLineStyle(value);
        }

        #endregion

        #region -- Geometry

        /// <summary>
        /// The corner moves with the location, so the line keeps its size.
        /// </summary>
        public override void MoveByXY(int x, int y)
        {
            base.MoveByXY(x, y);
            // The base call has already moved the location. The corner shifts by the same amount:
            // location (0, 0) and corner (100, 50) moved by (10, -20) become (10, -20) and (110,
            // 30).
            TLocation corner = GetState_Corner();
            corner.X += x;
            corner.Y += y;
            SetState_Corner(corner);
        }

        public override Basic.TCoordRect GetState_OwnBoundingRectangle()
        {
            TLocation location = GetState_Location();
            TLocation corner = GetState_Corner();
            // Top takes the larger Y and Bottom the smaller one. Location (100, 400) and corner
            // (300, 50) give Left 100, Right 300, Bottom 50, Top 400.
            return new Basic.TCoordRect
            {
                Left = Math.Min(location.X, corner.X),
                Bottom = Math.Min(location.Y, corner.Y),
                Right = Math.Max(location.X, corner.X),
                Top = Math.Max(location.Y, corner.Y)
            };
        }

        /// <summary>
        /// Both ends turn about the center; the line keeps its direction from location to corner.
        /// </summary>
        public override void RotateBy90(TLocation centerLocation, TRotationBy90 rotateBy)
        {
            // Both ends turn about the centre the caller passes in, not about
            // GetState_CenterLocation.
            SetState_Location(GeometryUtils.RotateLocation(centerLocation, rotateBy, GetState_Location()));
            SetState_Corner(GeometryUtils.RotateLocation(centerLocation, rotateBy, GetState_Corner()));
        }

        /// <summary>
        /// Both ends are mirrored across the vertical line through the axis location.
        /// </summary>
        public override void Mirror(TLocation axisLocation)
        {
            TLocation location = GetState_Location();
            TLocation corner = GetState_Corner();
            // X is reflected as 2 * axis − X and Y is kept. With axis X 100, a location X of 40
            // becomes 160 and a corner X of 250 becomes -50.
            location.X = 2 * axisLocation.X - location.X;
            corner.X = 2 * axisLocation.X - corner.X;
            SetState_Location(location);
            SetState_Corner(corner);
        }

        #endregion
    }
}
