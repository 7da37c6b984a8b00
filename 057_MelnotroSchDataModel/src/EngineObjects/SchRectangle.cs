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
    /// Rectangle spanned by the location and the opposite corner, both stored on a
    /// SchDataRectangle, with line width, solid fill and transparency. The line style is held on
    /// this object.
    /// </summary>
    public class SchRectangle : SchGraphicalObject, Rt_Schematic.ISch_Rectangle, IRectangle
    {
        #region -- Variables

        private TLineStyle lineStyle;

        #endregion

        #region -- Properties

        private SchDataRectangle DataObject
        {
            get;
        }

        #endregion

        #region -- Constructors

        /// <summary>
        /// A null dataObject falls back to the data object the base container already holds.
        /// </summary>
        protected SchRectangle(SchDataRectangle dataObject)
            : base(dataObject)
        {
            DataObject = dataObject ?? ((SchContainer)this).DataObject as SchDataRectangle;
        }

        public static SchRectangle Create(SchDataRectangle dataObject)
        {
            var schRectangle = new SchRectangle(dataObject);
            schRectangle.Init();
            return schRectangle;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataRectangle);
        }

        protected override void Init()
        {
            base.Init();
            SetState_Default(SchDataPreferences.Instance.GetDefaultUnitSystem(), isNewObject: true, CreatedByDataObject);
        }

        #endregion

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eRectangle;
        }

        public override void SetState_Default(TUnitSystem unit, bool isNewObject, bool byDataObject)
        {
            base.SetState_Default(unit, isNewObject, byDataObject);
            lineStyle = TLineStyle.eLineStyle_Solid;
        }

        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // The non-short-circuit | makes every parameter get processed even after an earlier
            // one reports a change.
            return base.SetFromParameters(parameters)
                   | ParameterUtils.Process(parameters, "IsSolid", SetState_IsSolid, GetState_IsSolid)
                   | ParameterUtils.Process(parameters, "Transparent", SetState_Transparent, GetState_Transparent)
                   | ParameterUtils.Process(parameters, "LineWidth", (int v) => SetState_LineWidth((TSize)v))
                   | ParameterUtils.Process(parameters, "LineStyle", (int v) => SetState_LineStyle((TLineStyle)v));
        }

        public override void AddFieldsToHash(IList<string> parameters)
        {
            base.AddFieldsToHash(parameters);
            this.AddFieldToHash(parameters, "Corner.X", DataObject.GetCorner().X);
            this.AddFieldToHash(parameters, "Corner.Y", DataObject.GetCorner().Y);
            this.AddFieldToHash(parameters, "LineWidth", (int)DataObject.GetLineWidth());
            this.AddFieldToHash(parameters, "IsSolid", DataObject.GetIsSolid());
            this.AddFieldToHash(parameters, "Transparent", DataObject.GetTransparent());
            this.AddFieldToHash(parameters, "LineStyle", (int)lineStyle);
        }

        protected override void CopyFieldsTo(SchBasicContainer container)
        {
            base.CopyFieldsTo(container);
            if (container is SchRectangle rectangle)
            {
                rectangle.lineStyle = lineStyle;
            }
        }

        #region -- Getters and setters

        public virtual TLocation GetState_Corner()
        {
            return DataObject.GetCorner();
        }

        public virtual void SetState_Corner(TLocation value)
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

        public bool GetState_IsSolid()
        {
            return DataObject.GetIsSolid();
        }

        public void SetState_IsSolid(bool value)
        {
            DataObject.SetIsSolid(value);
        }

        public bool GetState_Transparent()
        {
            return DataObject.GetTransparent();
        }

        public void SetState_Transparent(bool value)
        {
            DataObject.SetTransparent(value);
        }

        public TLineStyle GetState_LineStyle()
        {
            return lineStyle;
        }

        public void SetState_LineStyle(TLineStyle value)
        {
            lineStyle = value;
        }

        #endregion

        #region -- Geometry

        /// <summary>
        /// The corner moves with the location, so the rectangle keeps its size.
        /// </summary>
        public override void MoveByXY(int x, int y)
        {
            base.MoveByXY(x, y);
            TLocation corner = GetState_Corner();
            corner.X += x;
            corner.Y += y;
            SetState_Corner(corner);
        }

        /// <summary>
        /// The location and the corner may lie either way round, so the rectangle is normalized.
        /// </summary>
        public override Basic.TCoordRect GetState_OwnBoundingRectangle()
        {
            TLocation location = GetState_Location();
            TLocation corner = GetState_Corner();
            return new Basic.TCoordRect
            {
                Left = Math.Min(location.X, corner.X),
                Bottom = Math.Min(location.Y, corner.Y),
                Right = Math.Max(location.X, corner.X),
                Top = Math.Max(location.Y, corner.Y)
            };
        }

        /// <summary>
        /// Both points are turned about the center, then put back as lower left and upper right, so
        /// the location stays the lower-left point.
        /// </summary>
        public override void RotateBy90(TLocation centerLocation, TRotationBy90 rotateBy)
        {
            TLocation location = GeometryUtils.RotateLocation(centerLocation, rotateBy, GetState_Location());
            TLocation corner = GeometryUtils.RotateLocation(centerLocation, rotateBy, GetState_Corner());
            SetState_Location(new TLocation { X = Math.Min(location.X, corner.X), Y = Math.Min(location.Y, corner.Y) });
            SetState_Corner(new TLocation { X = Math.Max(location.X, corner.X), Y = Math.Max(location.Y, corner.Y) });
        }

        /// <summary>
        /// Mirrors across the vertical line through the axis location; the two X values swap so the
        /// location stays on the left.
        /// </summary>
        public override void Mirror(TLocation axisLocation)
        {
            TLocation location = GetState_Location();
            TLocation corner = GetState_Corner();
            int left = 2 * axisLocation.X - corner.X;
            int right = 2 * axisLocation.X - location.X;
            SetState_Location(new TLocation { X = Math.Min(left, right), Y = location.Y });
            SetState_Corner(new TLocation { X = Math.Max(left, right), Y = corner.Y });
        }

        /// <summary>
        /// Lets a subclass adjust a new width and height, for example to keep a ratio; a plain
        /// rectangle keeps any size.
        /// </summary>
        protected virtual void ApplyResizingRatio(TSizeChangeDirection sizeChangeDirection, ref int width, ref int height)
        {
        }

        #endregion
    }
}
