/*
 * Engine object for a Bezier curve that reuses the polyline behaviour and reports the Bezier
 * object id; Create runs Init after the constructor.
 */
using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Curve through the control points held in the polyline's vertices.
    /// </summary>
    public class SchBezier : SchPolyline, Rt_Schematic.ISch_Bezier
    {
        #region Construction

        protected SchBezier(SchDataBezier dataObject)
            : base(dataObject)
        {
        }

        public static SchBezier Create(SchDataBezier dataObject)
        {
            var o = new SchBezier(dataObject);
            o.Init();
            return o;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            // A data object of another type becomes null through as and is still passed to Create.
            return Create(dataObject as SchDataBezier);
        }

        #endregion

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eBezier;
        }
    }
}
