/*
 * Engine object for an ellipse whose radii, line width and fill flags live on its data object.
 * Every getter and setter reads or writes that object directly, so nothing is cached here. Create
 * runs Init after the constructor, so DataObject is set before Init applies the new-object
 * defaults for the preferred unit system. The same five fields are read from parameters and
 * written to the field hash under matching names, and geometry is derived from the location and
 * the two radii.
 */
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
    /// Ellipse around the location: the radius runs along X and the secondary radius along Y,
    /// both stored on a SchDataEllipse with the line width and fill flags.
    /// </summary>
    public class SchEllipse : SchGraphicalObject, Rt_Schematic.ISch_Ellipse, IEllipse
    {
        #region -- Properties

        /// <summary>
        /// Set once in the constructor and read by every accessor below.
        /// </summary>
        private SchDataEllipse DataObject
        {
            get;
        }

        #endregion

        #region -- Constructors

        /// <summary>
        /// A null dataObject falls back to the data object the base container already holds.
        /// </summary>
        protected SchEllipse(SchDataEllipse dataObject)
            : base(dataObject)
        {
            DataObject = dataObject ?? ((SchContainer)this).DataObject as SchDataEllipse;
        }

        public static SchEllipse Create(SchDataEllipse dataObject)
        {
            var schEllipse = new SchEllipse(dataObject);
            schEllipse.Init();
            return schEllipse;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataEllipse);
        }

        protected override void Init()
        {
            base.Init();
            // Defaults follow the unit system the shared preferences report when Init runs, and
            // are applied after the base initialisation.
            SetState_Default(SchDataPreferences.Instance.GetDefaultUnitSystem(), isNewObject: true, CreatedByDataObject);
        }

        #endregion

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eEllipse;
        }

        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // The non-short-circuit | makes every parameter get processed even after an earlier
            // one reports a change.
            return base.SetFromParameters(parameters)
                   | ParameterUtils.Process(parameters, "Radius", SetState_Radius)
                   | ParameterUtils.Process(parameters, "SecondaryRadius", SetState_SecondaryRadius)
                   | ParameterUtils.Process(parameters, "IsSolid", SetState_IsSolid, GetState_IsSolid)
                   | ParameterUtils.Process(parameters, "Transparent", SetState_Transparent, GetState_Transparent)
                   | ParameterUtils.Process(parameters, "LineWidth", (int v) => SetState_LineWidth((TSize)v));
        }

        public override void AddFieldsToHash(IList<string> parameters)
        {
            base.AddFieldsToHash(parameters);
            this.AddFieldToHash(parameters, "Radius", DataObject.GetRadius());
            this.AddFieldToHash(parameters, "SecondaryRadius", DataObject.GetSecondaryRadius());
            this.AddFieldToHash(parameters, "IsSolid", DataObject.GetIsSolid());
            this.AddFieldToHash(parameters, "Transparent", DataObject.GetTransparent());
            // The width goes into the hash as an int, the same form SetFromParameters reads back.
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

        public int GetState_SecondaryRadius()
        {
            return DataObject.GetSecondaryRadius();
        }

        public void SetState_SecondaryRadius(int value)
        {
            DataObject.SetSecondaryRadius(value);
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

        #endregion

        #region -- Geometry

        /// <summary>
        /// The box spans twice each radius: for location (100, 50), radius 30 and secondary radius
        /// 20 it is Left 70, Bottom 30, Right 130, Top 70, so Top is the larger Y.
        /// </summary>
        public override Basic.TCoordRect GetState_OwnBoundingRectangle()
        {
            TLocation location = GetState_Location();
            return new Basic.TCoordRect
            {
                Left = location.X - DataObject.GetRadius(),
                Bottom = location.Y - DataObject.GetSecondaryRadius(),
                Right = location.X + DataObject.GetRadius(),
                Top = location.Y + DataObject.GetSecondaryRadius()
            };
        }

        /// <summary>
        /// A quarter turn swaps the two radii along with the axes.
        /// </summary>
        public override void RotateBy90(TLocation centerLocation, TRotationBy90 rotateBy)
        {
            base.RotateBy90(centerLocation, rotateBy);
            // A half turn leaves the radii as they are, since the axes stay in place; after a 90
            // or 270 turn, radius 30 and secondary radius 20 become 20 and 30.
            if (rotateBy == TRotationBy90.eRotate90 || rotateBy == TRotationBy90.eRotate270)
            {
                // The old radius is held so the swap doesn't lose it once SetRadius overwrites it.
                int radius = DataObject.GetRadius();
                DataObject.SetRadius(DataObject.GetSecondaryRadius());
                DataObject.SetSecondaryRadius(radius);
            }
        }

        #endregion
    }
}
