/*
 * Adds start and end line shapes and a shape size to a polygon's vertex line, stored on a
 * SchDataPolyline held in a private field that shadows the base data object. All three are enums
 * carried as integers. SetFromParameters reads each key as an int and casts it, and
 * AddFieldsToHash writes each as its integer value under the same key, after the polygon's fields.
 */
using System.Collections.Generic;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Open line through the polygon's vertices, with a shape at each end; shapes and their size
    /// are stored on a SchDataPolyline.
    /// </summary>
    public class SchPolyline : SchPolygon, Rt_Schematic.ISch_Polyline, IPolyline
    {
        private SchDataPolyline DataObject { get; }

        #region Construction

        protected SchPolyline(SchDataPolyline dataObject)
            : base(dataObject)
        {
            // With no data object passed, the one held by the SchContainer base is cast to
            // SchDataPolyline; another type leaves the field null.
            DataObject = dataObject ?? ((SchContainer)this).DataObject as SchDataPolyline;
        }

        public static SchPolyline Create(SchDataPolyline dataObject)
        {
            var o = new SchPolyline(dataObject);
            o.Init();
            return o;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataPolyline);
        }

        #endregion

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.ePolyline;
        }

        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // | keeps every key processed after an earlier true; each value arrives as an int and
            // is cast to its enum.
            return base.SetFromParameters(parameters)
                | ParameterUtils.Process(parameters, "StartLineShape", (int v) => SetState_StartLineShape((TLineShape)v))
                | ParameterUtils.Process(parameters, "EndLineShape", (int v) => SetState_EndLineShape((TLineShape)v))
                | ParameterUtils.Process(parameters, "LineShapeSize", (int v) => SetState_LineShapeSize((TSize)v));
        }

        public override void AddFieldsToHash(IList<string> parameters)
        {
            base.AddFieldsToHash(parameters);
            // Cast to int so each enum is written in the same integer form, under the same key,
            // that SetFromParameters reads.
            this.AddFieldToHash(parameters, "StartLineShape", (int)DataObject.GetStartLineShape());
            this.AddFieldToHash(parameters, "EndLineShape", (int)DataObject.GetEndLineShape());
            this.AddFieldToHash(parameters, "LineShapeSize", (int)DataObject.GetLineShapeSize());
        }

        public TLineShape GetState_StartLineShape()
        {
            return DataObject.GetStartLineShape();
        }

        public void SetState_StartLineShape(TLineShape value)
        {
            DataObject.SetStartLineShape(value);
        }

        public TLineShape GetState_EndLineShape()
        {
            return DataObject.GetEndLineShape();
        }

        public void SetState_EndLineShape(TLineShape value)
        {
            DataObject.SetEndLineShape(value);
        }

        public TSize GetState_LineShapeSize()
        {
            return DataObject.GetLineShapeSize();
        }

        public void SetState_LineShapeSize(TSize value)
        {
            DataObject.SetLineShapeSize(value);
        }
    }
}
