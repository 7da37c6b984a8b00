/*
 * Adds a single corner location to a polygon. CopyFieldsTo copies the base polygon fields first
 * and then sets the corner, but only when the target is also a straight polygon; any other target
 * gets just the base data.
 */
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using rt_basic;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
    public class SchDataStraightPolygon : SchDataPolygon, ISchDataStraightPolygon
    {
        private TLocation corner;

        public SchDataStraightPolygon(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
        {
        }

        public TLocation GetCorner()
        {
            return this.corner;
        }

        public void SetCorner(TLocation value)
        {
            this.corner = value;
        }

        public override void CopyFieldsTo(ISchDataObject argDataObject)
        {
            base.CopyFieldsTo(argDataObject);
            (argDataObject as ISchDataStraightPolygon)?.SetCorner(this.corner);
        }
    }
}
