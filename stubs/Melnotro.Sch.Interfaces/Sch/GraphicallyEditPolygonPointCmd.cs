// Stand-in for the host's Sch.GraphicallyEditPolygonPointCmd: drags one vertex of a polyline.
using Newtonsoft.Json.Linq;
using rt_basic;
using SCHInterfaces;

namespace Sch
{
    public class GraphicallyEditPolygonPointCmd : CmdBase
    {
        private bool goalAchieved;

        public GraphicallyEditPolygonPointCmd(ISCH_GraphicalViewInterface schView, IGraphicalObject handleToObject, int index)
            : base(schView)
        {
            ObjectHandle = handleToObject;
            PointIndex = index;
        }

        public GraphicallyEditPolygonPointCmd(ISCH_GraphicalViewInterface schView)
            : base(schView)
        {
        }

        protected IGraphicalObject ObjectHandle { get; private set; }

        /// <summary>
        /// The edited vertex, the first being 1.
        /// </summary>
        protected int PointIndex { get; private set; }

        protected TLocation LastLocation { get; set; }

        protected override void AddCreationParams(JObject dataObject)
        {
            dataObject.Add(nameof(PointIndex), PointIndex);
        }

        public override bool SetStateFromObject(JObject dataObject)
        {
            if (dataObject[nameof(PointIndex)] is JToken index)
            {
                PointIndex = index.ToObject<int>();
            }

            return true;
        }

        protected virtual TLocation ProcessSpecialKeys(TLocation point) => point;

        /// <summary>
        /// Moves the edited vertex to the location.
        /// </summary>
        protected virtual void TransformObject(TLocation location)
        {
            (ObjectHandle as IPolygon)?.SetState_Vertex(PointIndex, location);
            LastLocation = location;
        }

        protected virtual void GetHotSpotsOfInterest(IHotSpotArray hotSpotArray)
        {
        }

        protected virtual void OnGoalAchieved()
        {
            goalAchieved = true;
        }

        protected void SetGoalAchieved(bool value)
        {
            goalAchieved = value;
        }

        public bool GetGoalAchieved() => goalAchieved;

        protected virtual void Handle_EditWithDialog()
        {
        }

        protected bool ObjectIsBeingPlaced() => false;

        protected virtual void ApplyToObject()
        {
        }
    }
}
