/*
 * A part built around a single pin: its name is that pin's designator, it counts as floating while
 * the pin has no connection, and its bus signals are derived from the name.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Rt_Schematic;

namespace Melnotro.Sch.Core.Design
{
    [DebuggerDisplay("{Location,nq}, {GetPin().Designator}")]
    public class CrossSheetConnector : PartBase, ITraceObject, IFloatableObject
    {
        public new ISchDataCrossSheetConnector SchData => base.SchData as ISchDataCrossSheetConnector;

        /// <summary>
        /// Built from the name on first access and not rebuilt if the designator changes later; a
        /// copy shares the same Lazy and so the same signals.
        /// </summary>
        public Lazy<BusSignals> Signals { get; }

        public CrossSheetConnector(Layer2Id id, PinBase pin)
            : base(id)
        {
            AddPinBase(pin);

            Signals = new Lazy<BusSignals>(() => BusSignals.Create(GetName()));
        }

        public CrossSheetConnector(CrossSheetConnector crossSheetConnector)
            : base(crossSheetConnector)
        {
            Signals = crossSheetConnector.Signals;
            AddPinBase(new PinBase(crossSheetConnector.GetPin()));
        }

        /// <summary>
        /// Linq First throws InvalidOperationException when there is no pin.
        /// </summary>
        public PinBase GetPin()
        {
            return this.GetPinsBase(false).First();
        }

        public override string GetName()
        {
            return GetPin().Designator;
        }

        public bool IsFloating()
        {
            return !GetPin().HasConnection();
        }

        public override void Accept(ISchObjectVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Orientation and mirroring are refreshed only when the data is a cross-sheet connector;
        /// otherwise the held values stay.
        /// </summary>
        public override void SetSchData(ISchDataGraphicalObject schData)
        {
            base.SetSchData(schData);

            if (SchData != null)
            {
                Orientation = SchData.GetOrientation();
                IsMirrored = SchData.GetIsMirrored();
            }
        }

        public override void Mirror(Point axis)
        {
            base.Mirror(axis);

            Orientation = CommandUtils.MirrorOrientation(Orientation);
        }

        Layer2Id ITraceObject.Id => Id;
    }
}
