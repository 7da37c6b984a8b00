/*
 * A line-shaped logical signal between two harness pins, each named by a component unique id and a
 * pin unique id. Its start and end points are not stored. Each is taken from the end location of
 * the matching pin, found by scanning the owner container's harness components and their harness
 * pins. A found pin is cached until its connection is set again, and a point whose pin cannot be
 * found falls back to the origin.
 */
using System;
using Melnotro.Sch.DataModel.Iterator;
using Melnotro.Sch.DataModel.Objects.Extensions;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Interfaces.Objects.Harness;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects.Harness
{
    internal class SchDataHarnessLogicalSignal : SchDataLine, ISchDataHarnessLogicalSignal
    {
        /// <summary>
        /// The four connection strings are plain properties. Writing them directly, as CopyFieldsTo
        /// does on its target, leaves any cached pin in place, whereas SetConnection1 and
        /// SetConnection2 clear it.
        /// </summary>
        public string Connection1Comp { get; set; }

        public string Connection1Pin { get; set; }

        public string Connection2Comp { get; set; }

        public string Connection2Pin { get; set; }

        /// <summary>
        /// Found pins are cached until their connection is set again; a miss is retried on the
        /// next call.
        /// </summary>
        private ISchDataPin CachedPin1 { get; set; }

        private ISchDataPin CachedPin2 { get; set; }

        public SchDataHarnessLogicalSignal(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
        {
        }

        public void SetConnection1(string comp, string pin)
        {
            Connection1Comp = comp;
            Connection1Pin = pin;
            CachedPin1 = null;
        }

        public void SetConnection2(string comp, string pin)
        {
            Connection2Comp = comp;
            Connection2Pin = pin;
            CachedPin2 = null;
        }

        /// <summary>
        /// Resolves the start point lazily: the pin lookup runs only while nothing is cached, so a
        /// pin that cannot be found costs a full scan on every call.
        /// </summary>
        public override rt_basic.TLocation GetLocation()
        {
            if (CachedPin1 == null)
            {
                CachedPin1 = GetPin(Connection1Comp, Connection1Pin);
            }

            var pin = CachedPin1;

            // When no pin is found the start point is reported as (0, 0).
            return pin?.GetEndLocation() ?? new rt_basic.TLocation
            {
                X = 0,
                Y = 0
            };
        }

        /// <summary>
        /// Mirrors GetLocation for the end point, using connection 2 and its own cache.
        /// </summary>
        public override rt_basic.TLocation GetCorner()
        {
            if (CachedPin2 == null)
            {
                CachedPin2 = GetPin(Connection2Comp, Connection2Pin);
            }

            var pin = CachedPin2;

            return pin?.GetEndLocation() ?? new rt_basic.TLocation
            {
                X = 0,
                Y = 0
            };
        }

        public override void CopyFieldsTo(RT_SchDataModel.ISchDataObject dataObject)
        {
            base.CopyFieldsTo(dataObject);

            var sch = dataObject as ISchDataHarnessLogicalSignal;

            if (sch == null) return;

            sch.Connection1Comp = Connection1Comp;
            sch.Connection1Pin = Connection1Pin;
            sch.Connection2Comp = Connection2Comp;
            sch.Connection2Pin = Connection2Pin;
        }

        /// <summary>
        /// Defaults give a small line width and empty connection strings; the cached pins are not
        /// cleared here.
        /// </summary>
        public override void SetDefault(TUnitSystem unit)
        {
            base.SetDefault(unit);

            SetLineWidth(TSize.eSize_Small);

            Connection1Comp = String.Empty;
            Connection1Pin = String.Empty;
            Connection2Comp = String.Empty;
            Connection2Pin = String.Empty;
        }

        /// <summary>
        /// Looks up a harness pin in two single-level scans: first the components directly in the
        /// owner container, then the harness pins directly in each component whose unique id equals
        /// componentId. The first pin whose unique id equals pinId is returned. If a component
        /// matches but holds no such pin, the outer scan moves on, and the result is null when
        /// nothing matches. Both comparisons are ordinal and case-sensitive.
        /// </summary>
        private ISchDataPin GetPin(string componentId, string pinId)
        {
            var iterator = new SchDataIterator(GetOwnerContainer());
            iterator.SetDepth(RT_SchDataModel.TLookupDepth.eSingleLevel);
            iterator.AddObjectIdFilter(new TObjectSet(TObjectId.eComponent));
            foreach (var schDataObject in iterator)
            {
                // Objects of other classes that pass the component filter are skipped.
                if (!(schDataObject is SchDataHarnessComponent)) continue;

                var component = (SchDataHarnessComponent)schDataObject;
                
                if (!String.Equals(component.GetUniqueId(), componentId)) continue;

                var innerIterator = new SchDataIterator(component);
                innerIterator.SetDepth(RT_SchDataModel.TLookupDepth.eSingleLevel);
                innerIterator.AddObjectIdFilter(new TObjectSet(TObjectId.eHarnessPin));
                foreach (var schDataObject2 in innerIterator)
                {
                    if (!(schDataObject2 is ISchDataHarnessPin)) continue;

                    var pin = (ISchDataHarnessPin)schDataObject2;
                    if (String.Equals(pin.GetUniqueId(), pinId))
                    {
                        return pin;
                    }
                }
            }

            return null;

        }
    }
}
