/*
 * Schematic object whose data is expected to be an ISchDataLabel; attaching data also copies its
 * orientation and mirror state onto the object.
 */
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Design
{
    public class Label : SchematicObject
    {
        /// <summary>
        /// Reads null when the base data isn't an ISchDataLabel.
        /// </summary>
        public new ISchDataLabel SchData => base.SchData as ISchDataLabel;

        public Label(Layer2Id id) : base(id)
        {
        }

        public Label(Label label) : base(label)
        {
        }

        public override void Accept(ISchObjectVisitor visitor)
        {
            visitor.Visit(this);
        }

        public override void SetSchData(ISchDataGraphicalObject schData)
        {
            base.SetSchData(schData);
            // When the new data isn't an ISchDataLabel, SchData is null and the current
            // Orientation and IsMirrored are kept.
            if (SchData != null)
            {
                Orientation = SchData.GetOrientation();
                IsMirrored = SchData.GetIsMirrored();
            }
        }
    }
}
