/*
 * Base for schematic objects that own pins. Pins live in a dictionary keyed by id, and each pin's
 * owner is set when it is added. Move, rotate and mirror are passed on to each pin returned by the
 * virtual GetPinsBase, so overrides that keep pins outside the dictionary still move them.
 * Snapping points are the pin locations, or the object's own location when it has no pins.
 */
using System.Collections.Generic;
using System.Linq;

using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;

using Rt_Schematic;

using SCHInterfaces;

namespace Melnotro.Sch.Core.Design
{
    public abstract class PartBase : SchematicObject, IComplexObject<CoreObject>, IConnectionItem
    {
        private readonly HybridObjectsDictionary<PinBase> pins = new HybridObjectsDictionary<PinBase>();

        public abstract string GetName();

        protected PartBase(Layer2Id id)
            : base(id)
        {
        }

        protected PartBase(PartBase partBase)
            : base(partBase)
        {
            // Only the capacity carries over. The copy has no pins, and derived copy constructors
            // add cloned pins themselves.
            this.pins = new HybridObjectsDictionary<PinBase>(partBase.pins.Count);
        }

        protected IReadOnlyList<PinBase> GetPins()
        {
            return pins.GetList();
        }

        public virtual IEnumerable<PinBase> GetPinsBase(bool ignoreHidden = false)
        {
            // When ignoreHidden is true, hidden pins are dropped by their type.
            return ignoreHidden ? pins.Where(pin => !(pin is HiddenPin)) : pins;
        }

        public IEnumerable<HiddenPin> GetHiddenPins()
        {
            foreach (var pin in this.pins)
            {
                if (pin is HiddenPin hiddenPin)
                {
                    yield return hiddenPin;
                }
            }
        }

        public virtual CoreObject GetObject(Layer2Id id)
        {
            // Returns the found pin; on a miss it returns whatever TryGetValue left in the out
            // parameter.
            _ = pins.TryGetValue(id, out var pin);
            return pin;
        }

        public virtual IEnumerable<CoreObject> GetObjects()
        {
            return pins;
        }

        protected void AddPinBase(PinBase pin)
        {
            // The owner is set before the pin enters the dictionary.
            pin.SetOwner(this);
            pins.Add(pin);
        }

        protected void RemovePinBase(Layer2Id pinId)
        {
            pins.Remove(pinId);
        }

        public override void MoveBy(int dx, int dy)
        {
            base.MoveBy(dx, dy);
            // Uses the virtual GetPinsBase with hidden pins included, so hidden pins move too.
            foreach (var pin in GetPinsBase())
            {
                pin.MoveBy(dx, dy);
            }
        }

        public override void Rotate(Point centerPoint, TRotationBy90 rotation)
        {
            base.Rotate(centerPoint, rotation);
            foreach (var pin in GetPinsBase())
            {
                pin.Rotate(centerPoint, rotation);
            }
        }

        public override void Mirror(Point axis)
        {
            base.Mirror(axis);
            foreach (var pin in GetPinsBase())
            {
                pin.Mirror(axis);
            }
        }

        protected override void GetSnappingPoints(IHotSpotArray array)
        {
            bool addLocation = false;
            foreach (var pin in GetPinsBase())
            {
                array.AddSingleLocation(pin.Location.ToLocation());
                addLocation = true;
            }

            // With no pins, the object's own location becomes the single snapping point; three
            // pins, for example, give three points and no location.
            if (!addLocation)
            {
                array.AddSingleLocation(Location.ToLocation());
            }
        }
    }
}
