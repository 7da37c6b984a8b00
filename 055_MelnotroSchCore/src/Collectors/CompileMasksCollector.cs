/*
 * Tracks the bounding boxes of a schematic's compile masks and answers whether an object lies
 * inside any of them. The CollectChanges overloads keep the box list in step with added, deleted,
 * moved and collapsed masks. Each IsMasked overload tests against that list, and while the list is
 * empty it returns false without looking at the object. The CoreObject overload dispatches by
 * type: pins and junctions test one point, segments test both end points, and a connection link
 * needs all of its connections masked. Other schematic objects go through a visitor that applies a
 * rule for each object type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;

using IDataProvider = System.Func<Melnotro.Sch.Layer2Base.Design.Layer2Id, Melnotro.Sch.Core.Design.CoreObject>;

namespace Melnotro.Sch.Core.Collectors
{
    public class CompileMasksCollector
    {
        /// <summary>
        /// A list rather than a set, so two masks with equal boxes give two entries and deleting
        /// one mask removes just one of them.
        /// </summary>
        private readonly List<Box2> compileMasks = new List<Box2>();

        public CompileMasksCollector()
        {
        }

        public CompileMasksCollector(CompileMasksCollector compileMasksCollector)
        {
            // Fills a separate list, so later changes to either collector do not alter the other's
            // list.
            this.compileMasks.AddRange(compileMasksCollector.compileMasks);
        }

        public void CollectChanges(IEnumerable<ChangeModel<Design.CompileMask>> changes)
        {
            foreach (ChangeModel<Design.CompileMask> change in changes)
            {
                if (change.IsAdded)
                {
                    compileMasks.Add(change.NewObject.BoundingBox());
                }
                else if (change.IsDeleted)
                {
                    compileMasks.Remove(change.OrgObject.BoundingBox());
                }
                else if (change.IsUpdated && !change.OrgObject.BoundingBox().Equals(change.NewObject.BoundingBox()))
                {
                    compileMasks.Remove(change.OrgObject.BoundingBox());
                    compileMasks.Add(change.NewObject.BoundingBox());
                }
            }
        }

        public void CollectChanges(IEnumerable<ChangeModel<SchematicObject>> changes)
        {
            foreach (ChangeModel<SchematicObject> change in changes)
            {
                // Only the change from CompileMask to CompileMaskCollapsed is acted on here; that
                // mask's box is removed, and every other change in this stream is ignored.
                if (change.OrgObject is CompileMask && change.NewObject is CompileMaskCollapsed)
                {
                    compileMasks.Remove((change.OrgObject as CompileMask).BoundingBox());
                }
            }
        }

        public bool IsMasked(Layer2Id id, IDataProvider dataProvider)
        {
            // The masks are checked first, so the data provider is not called while there are
            // none.
            if (IsActive())
            {
                CoreObject data = dataProvider.Invoke(id);
                // If the provider finds no object for the id, the result is false.
                if (data != default)
                {
                    return IsMasked(data, dataProvider);
                }
            }
            return false;
        }

        public bool IsMasked(PinBase pinBase)
        {
            if (IsActive())
            {
                foreach (Box2 compileMask in compileMasks)
                {
                    // One mask holding the pin location is enough; the loop stops at the first
                    // one.
                    if (compileMask.Contains(pinBase.Location))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool IsMasked(Junction junction)
        {
            if (IsActive())
            {
                foreach (Box2 compileMask in compileMasks)
                {
                    if (compileMask.Contains(junction.Location))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool IsMasked(Segment segment)
        {
            if (IsActive())
            {
                foreach (Box2 compileMask in compileMasks)
                {
                    // Both end points must fall in the same mask. A segment that runs from one
                    // mask into a neighbouring mask is not masked.
                    if (compileMask.Contains(segment.GetPoint1()) && compileMask.Contains(segment.GetPoint2()))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool IsMasked(ConnectionLink connectionLink, IDataProvider objectProvider)
        {
            // Each connection from GetConnections goes through the IsMasked overload matching its
            // type. Because All is true on an empty sequence, a link with no connections counts as
            // masked whenever at least one mask exists.
            return IsActive() && connectionLink.GetConnections(objectProvider).All(IsMasked);
        }

        public bool IsMasked(SchematicObject schObject)
        {
            if (IsActive())
            {
                foreach (Box2 compileMask in compileMasks)
                {
                    // A new visitor is made for each mask, because each Visit overwrites
                    // HasCommonPoint; the loop returns at the first mask that holds the object.
                    CompileMaskIntersection intersection = new CompileMaskIntersection(compileMask);
                    schObject.Accept(intersection);
                    if (intersection.HasCommonPoint)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool IsMasked(CoreObject coreObject, IDataProvider dataProvider)
        {
            if (IsActive())
            {
                // A pattern switch takes the first matching case, so PinBase, Junction and
                // ConnectionLink get their own rules before the SchematicObject case is tried. Any
                // other CoreObject type throws, but only while masks exist; with no masks every
                // type returns false.
                switch (coreObject)
                {
                    case PinBase pinBase:
                        return IsMasked(pinBase);

                    case Junction junction:
                        return IsMasked(junction);

                    case ConnectionLink connectionLink:
                        return IsMasked(connectionLink, dataProvider);

                    case SchematicObject schObject:
                        return IsMasked(schObject);

                    default:
                        throw new ArgumentException("Unhandled object type: " + coreObject.GetType().Name);
                }
            }
            return false;
        }

        public bool IsMasked(Box2 boundingBox)
        {
            if (IsActive())
            {
                foreach (Box2 compileMask in compileMasks)
                {
                    // The whole box must lie inside a single mask, not merely overlap it.
                    if (compileMask.Contains(boundingBox))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private bool IsActive()
        {
            // Masking is active only while at least one mask box is tracked.
            return compileMasks.Count != 0;
        }

        internal IReadOnlyList<Box2> GetCompileMasks()
        {
            // Returns the live list, not a copy, so callers see later changes to it.
            return compileMasks;
        }

        /// <summary>
        /// Sets HasCommonPoint from the visited object's type, mostly by requiring containment.
        /// Blankets, masks, labels and parameters need their whole box inside the mask. Parts need
        /// their location and every pin inside, connections need one segment with both ends inside,
        /// and directive objects need only their location.
        /// </summary>
        private class CompileMaskIntersection : ISchObjectVisitor
        {
            private readonly Box2 compileMask;

            public bool HasCommonPoint
            {
                get;
                private set;
            }

            internal CompileMaskIntersection(Box2 compileMask)
            {
                this.compileMask = compileMask;
            }

            public void Visit(Blanket blanket)
            {
                HasCommonPoint = compileMask.Contains(blanket.BoundingBox());
            }

            public void Visit(Bus bus)
            {
                VisitConnection(bus);
            }

            public void Visit(BusEmpty busEmpty)
            {
                // The empty variants of bus, net and harness, and ManualJunction, fall through to
                // the rule of the type they are cast to.
                Visit(busEmpty as Bus);
            }

            public void Visit(BusEntry busEntry)
            {
                VisitPartBase(busEntry);
            }

            public void Visit(CompileMask compileMask)
            {
                HasCommonPoint = this.compileMask.Contains(compileMask.BoundingBox());
            }

            public void Visit(CrossSheetConnector crossSheet)
            {
                VisitPartBase(crossSheet);
            }

            public void Visit(DifferentialPair diffPair)
            {
                VisitParameterSetBase(diffPair);
            }

            public void Visit(HarnessConnector harnessConnector)
            {
                VisitPartBase(harnessConnector);
            }

            public void Visit(ManualJunction manualJunction)
            {
                Visit(manualJunction as Net);
            }

            public void Visit(Net net)
            {
                VisitConnection(net);
            }

            public void Visit(NetEmpty netEmpty)
            {
                Visit(netEmpty as Net);
            }

            public void Visit(NetLabel netLabel)
            {
                Visit(netLabel as Label);
            }

            public void Visit(NoErc noErc)
            {
                VisitDirectiveObject(noErc);
            }

            public void Visit(ParameterSet parameterSet)
            {
                VisitParameterSetBase(parameterSet);
            }

            public void Visit(Part part)
            {
                VisitPartBase(part);
            }

            public void Visit(Port port)
            {
                VisitPartBase(port);
            }

            public void Visit(PowerObject powerObject)
            {
                VisitPartBase(powerObject);
            }

            public void Visit(Probe probe)
            {
                VisitDirectiveObject(probe);
            }

            public void Visit(SheetSymbol sheetSymbol)
            {
                VisitPartBase(sheetSymbol);
            }

            public void Visit(SignalHarness signalHarness)
            {
                VisitConnection(signalHarness);
            }

            public void Visit(SignalHarnessEmpty signalHarnessEmpty)
            {
                Visit(signalHarnessEmpty as SignalHarness);
            }

            public void Visit(BaseObject baseObject)
            {
                // Base objects, polygons, inactive no-ERC markers, collapsed blankets and masks,
                // and text frames are never masked.
                HasCommonPoint = false;
            }

            public void Visit(Polygon polygon)
            {
                HasCommonPoint = false;
            }

            public void Visit(NoErcInactive noErcInactive)
            {
                HasCommonPoint = false;
            }

            public void Visit(BlanketCollapsed blanketCollapsed)
            {
                HasCommonPoint = false;
            }

            public void Visit(CompileMaskCollapsed compileMaskCollapsed)
            {
                HasCommonPoint = false;
            }

            public void Visit(Label label)
            {
                // The text rectangle is computed from the label's data and turned into a Box2 in
                // left, bottom, right, top order, then it must lie wholly in the mask.
                rt_basic.TRect rectangle = Layer2Base.Utils.BoundingRectangleCalculator.Calculate(label.SchData, true);
                Box2 boundingBox = new Box2(rectangle.Left, rectangle.Bottom, rectangle.Right, rectangle.Top);
                HasCommonPoint = compileMask.Contains(boundingBox);
            }

            public void Visit(Parameter parameter)
            {
                rt_basic.TRect rectangle = Layer2Base.Utils.BoundingRectangleCalculator.Calculate(parameter.SchData, true);
                Box2 boundingBox = new Box2(rectangle.Left, rectangle.Bottom, rectangle.Right, rectangle.Top);
                HasCommonPoint = compileMask.Contains(boundingBox);
            }

            public void Visit(TextFrame textFrame)
            {
                HasCommonPoint = false;
            }

            private void VisitParameterSetBase(ParameterSetBase parameterSetBase)
            {
                VisitDirectiveObject(parameterSetBase);
            }

            private void VisitConnection(Connection connection)
            {
                // One segment with both end points in this mask is enough for the connection to
                // count as masked.
                HasCommonPoint = connection.GetSegments(false).Any(segment => compileMask.Contains(segment.GetPoint1()) && compileMask.Contains(segment.GetPoint2()));
            }

            private void VisitDirectiveObject(DirectiveObject directiveObject)
            {
                // Only the location point is tested, whatever the directive object's drawn size.
                HasCommonPoint = compileMask.Contains(directiveObject.Location);
            }

            private void VisitPartBase(PartBase partBase)
            {
                // The part's location and every pin returned by GetPinsBase(true) must lie in this
                // one mask. A part with no pins needs only its location inside.
                HasCommonPoint = compileMask.Contains(partBase.Location) && partBase.GetPinsBase(true).All(pin => compileMask.Contains(pin.Location));
            }
        }
    }
}
