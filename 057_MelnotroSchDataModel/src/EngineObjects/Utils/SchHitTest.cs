using System.Collections.Generic;
using System.Linq;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils
{
    /// <summary>
    /// The objects a document found at a location, the topmost (last drawn) first.
    /// </summary>
    public class SchHitTest : ISch_HitTest, ISchHitTest
    {
        private readonly List<ISch_GraphicalObject> objects;

        public SchHitTest(IReadOnlyList<ISch_GraphicalObject> objects)
        {
            this.objects = objects.ToList();
        }

        public ISch_GraphicalObject GetState_HighestPriorityObject() => objects.Count > 0 ? objects[0] : null;

        public ISch_GraphicalObject GetState_SecondHighestPriorityObject() => objects.Count > 1 ? objects[1] : null;

        private IEnumerable<IGraphicalObject> Hits => objects.OfType<IGraphicalObject>();

        public IGraphicalObject GetHighestPriorityObject() => Hits.FirstOrDefault();

        public IGraphicalObject GetTopObject() => Hits.FirstOrDefault();

        /// <summary>
        /// The stand-in asks no one: the topmost object is taken.
        /// </summary>
        public IGraphicalObject GetObject_AskUserIfAmbiguous() => Hits.FirstOrDefault();

        public IGraphicalObject GetTopSelectedObject() => Hits.FirstOrDefault(hit => hit.GetState_Selection());

        /// <summary>
        /// Handles are drawn on selected objects, so the topmost selected one is hit on its handle.
        /// </summary>
        public IGraphicalObject GetTopSelectedObjectHitOnHandle(ISCH_GraphicalViewInterface view) => GetTopSelectedObject();

        /// <summary>
        /// The object under the bottom-most selected one; past the bottom, or with nothing
        /// selected, the topmost one, so repeated clicks cycle through the stack.
        /// </summary>
        public IGraphicalObject GetObjectBelowBottomMostSelected()
        {
            List<IGraphicalObject> hits = Hits.ToList();
            int bottomMostSelected = hits.FindLastIndex(hit => hit.GetState_Selection());
            return hits.Count == 0 ? null : hits[(bottomMostSelected + 1) % hits.Count];
        }

        public int HitObjectsCount() => objects.Count;

        public int SelectedObjectsCount() => Hits.Count(hit => hit.GetState_Selection());

        public void RemoveLockedObjects() => objects.RemoveAll(hit => (hit as IGraphicalObject)?.GetState_GraphicallyLocked() == true);

        /// <summary>
        /// Objects the current view does not let the user edit cannot be selected.
        /// </summary>
        public void RemoveNonSelectableObjects() =>
            objects.RemoveAll(hit => hit is SchGraphicalObject graphicalObject && graphicalObject.GetOwnerDocumentExt()?.IsEditableInCurrentView(graphicalObject) == false);

        /// <summary>
        /// The engine keeps no collapse-button areas, so no hit falls on one.
        /// </summary>
        public INote TopNoteHitOnCollapseButton() => null;

        public ICollapsiblePolygon TopPolygonHitOnCollapseButton() => null;

        public IRTFLink TopRTFLinkHitOnCollapseButton() => null;

        public ICollapsibleRectangle TopRectangleHitOnCollapseButton() => null;
    }
}
