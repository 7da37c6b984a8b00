/*
 * Simulation probe directive placed at a location and carrying a parameter list. It reports its
 * directive type as probe. Setting data copies the orientation from probe data when such data is
 * present.
 */
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Rt_Schematic;
using System.Collections.Generic;

namespace Melnotro.Sch.Core.Design
{
    // schematic simulation probe object
    public class Probe : DirectiveObject
    {
        public new ISchDataProbe SchData
        {
            get { return base.SchData as ISchDataProbe; }
        }

        /// <summary>
        /// The constructor stores the caller's list instance, so later changes the caller makes to
        /// that list show through GetParameters.
        /// </summary>
        private readonly List<Parameter> parameters;

        public Probe(Layer2Id id, Melnotro.Sch.Layer2Base.Design.Geometry.Point location, List<Parameter> parameters)
            : base(id, location)
        {
            this.parameters = parameters;
        }

        public Probe(Probe probe)
            : base(probe)
        {
            // The copy gets its own list holding the same Parameter objects, so adding or removing
            // items on one probe leaves the other unchanged. A null source list throws here.
            parameters = new List<Parameter>(probe.parameters);
        }

        public IReadOnlyList<Parameter> GetParameters()
        {
            return parameters;
        }

        public override TObjectId GetDirectiveType()
        {
            return TObjectId.eProbe;
        }

        public override void Accept(ISchObjectVisitor visitor)
        {
            visitor.Visit(this);
        }

        public override void SetSchData(ISchDataGraphicalObject schData)
        {
            base.SetSchData(schData);

            // Data that is not probe data leaves the previous orientation in place.
            if (this.SchData != null)
            {
                Orientation = this.SchData.GetOrientation();
            }
        }
    }
}
