/*
 * Groups a label, a rounded-rectangle background and a polyline snap line as the parts of a
 * virtual parameter. The constructor creates all three with no owner and gives the object a new
 * GUID string as its unique id. GetFieldObjects yields the base field objects and then these
 * three. Every location change goes through MoveByXY: SetLocation turns an absolute target into an
 * offset, and MoveByXY shifts this object and passes the same offset to an owning
 * SchVirtualParameter. HandleNeeded returns false.
 */
using System.Collections.Generic;
using Melnotro.Sch.DataModel.EngineObjects.VirtualParameters;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using rt_basic;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
    public class SchDataVirtualParameter : SchDataGraphicalObject, ISchDataVirtualParameter
    {
        private ISchDataRoundRectangle background;

        private bool isHidden;

        private ISchDataPolyline snapLine;

        private ISchDataLabel text;

        public SchDataVirtualParameter(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
        {
            this.text = new SchDataLabel(null, TObjectId.eLabel);
            this.background = new SchDataRoundRectangle(null, TObjectId.eRoundRectangle);
            this.snapLine = new SchDataPolyline(null, TObjectId.ePolyline);
            // Each instance gets a new GUID string as its unique id when it is constructed.
            this.SetUniqueId(System.Guid.NewGuid().ToString());
        }

        public ISchDataLabel GetText()
        {
            return this.text;
        }

        public void SetText(ISchDataLabel value)
        {
            this.text = value;
        }

        public ISchDataRoundRectangle GetBackground()
        {
            return this.background;
        }

        public void SetBackground(ISchDataRoundRectangle value)
        {
            this.background = value;
        }

        public ISchDataPolyline GetSnapLine()
        {
            return this.snapLine;
        }

        public void SetSnapLine(ISchDataPolyline value)
        {
            this.snapLine = value;
        }

        public bool GetIsHidden()
        {
            return this.isHidden;
        }

        public void SetIsHidden(bool value)
        {
            this.isHidden = value;
        }

        public override IEnumerable<ISchDataObject> GetFieldObjects()
        {
            foreach (var schDataObject in base.GetFieldObjects())
            {
                yield return schDataObject;
            }

            yield return this.background;
            yield return this.text;
            yield return this.snapLine;
        }

        public override bool HandleNeeded()
        {
            return false;
        }

        /// <summary>
        /// Example: moving from (100, 50) to (130, 40) calls MoveByXY(30, -10), so an owning
        /// SchVirtualParameter moves by the same offset.
        /// </summary>
        public override void SetLocation(TLocation value)
        {
            var location = this.GetLocation();
            this.MoveByXY(value.X - location.X, value.Y - location.Y);
        }

        public override void MoveByXY(int x, int y)
        {
            var location = this.GetLocation();
            location.X += x;
            location.Y += y;
            // Uses base.SetLocation instead of the override, because the override calls MoveByXY
            // and would recurse.
            base.SetLocation(location);
            // Only an owner of type SchVirtualParameter is moved along; any other owner stays
            // where it is.
            if (this.Owner is SchVirtualParameter schVirtualParameter)
            {
                schVirtualParameter.MoveByXY(x, y);
            }
        }
    }
}
