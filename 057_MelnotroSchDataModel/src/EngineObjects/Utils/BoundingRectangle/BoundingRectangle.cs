/*
 * Computes one rectangle that encloses a graphical object and the objects related to it, and lets
 * subclasses decide which objects are related by overriding GetRelevantObjects. Calculate refills
 * RelevantObjects from the constructor's object and unions each object's own bounding rectangle.
 * Rectangles equal to RtSchematicExt.DefaultMaxMinRect count as empty and are skipped. If nothing
 * contributes, the result is a fixed square around the first relevant object's location.
 * SetState_Object also refills the list, but Calculate refills it again from the constructor's
 * object whenever that object was not null.
 */
using System.Collections.Generic;
using Basic;
using RT_SchDataModel;
using Rt_Schematic;
using SCHInterfaces;
using DocumentUtils=Melnotro.Sch.DataModel.EngineObjects.Utils.DocumentUtils;
using RtSchematicExt=Melnotro.Sch.DataModel.Utils.RtSchematicExt;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.BoundingRectangle
{
    public abstract class BoundingRectangle : IBoundingRectangle
    {
        /// <summary>
        /// Half the side of the fallback square, so the fallback spans 1,000,000 units on each
        /// axis.
        /// </summary>
        private const int TypicalObjectBoundarySize = 500000;

        private readonly IGraphicalObject graphicalObject;
        /// <summary>
        /// Refilled by GetRelevantObjects on each call; the base version clears it first, so
        /// repeated calls do not pile up entries.
        /// </summary>
        protected IList<IGraphicalObject> RelevantObjects { get; set; } = new List<IGraphicalObject>();

        public BoundingRectangle(IGraphicalObject graphicalObj)
        {
            graphicalObject = graphicalObj;
        }

        public TCoordRect Calculate()
        {
            if (graphicalObject != null) GetRelevantObjects(graphicalObject);
            // Starts from the sentinel rectangle; if the result still equals it after the loop, no
            // object contributed bounds.
            var result = RtSchematicExt.DefaultMaxMinRect;
            foreach (var relevantObject in RelevantObjects)
            {
                if (!relevantObject.HasOwnBoundingRectangle()) continue;
                var bounds = GetObjectOwnBoundingRectangle(relevantObject);
                if (!GeometryUtils.RectangleEqualRectangle(bounds, RtSchematicExt.DefaultMaxMinRect))
                    result = GeometryUtils.EnclosingRectangle(bounds, result);
            }
            // Example: with one object at (1000, 2000) and no own bounds, the result is Left
            // -499000, Right 501000, Bottom -498000, Top 502000.
            if (GeometryUtils.RectangleEqualRectangle(result, RtSchematicExt.DefaultMaxMinRect) && 
                RelevantObjects.Count != 0)
            {
                var location = RelevantObjects[0].GetState_Location();
                result.Left = location.X - TypicalObjectBoundarySize;
                result.Right = location.X + TypicalObjectBoundarySize;
                result.Bottom = location.Y - TypicalObjectBoundarySize;
                result.Top = location.Y + TypicalObjectBoundarySize;
            }
            return result;
        }

        protected virtual TCoordRect GetObjectOwnBoundingRectangle(IGraphicalObject graphicalObj)
        {
            return graphicalObj.GetState_OwnBoundingRectangle();
        }

        protected virtual void GetRelevantObjects(IGraphicalObject graphicalObj)
        {
            RelevantObjects.Clear();
            // Document, library and root objects are never added themselves, although subclasses
            // still add their children after this call.
            if (IsRelevantObjectId(graphicalObj.GetState_ObjectId()))
            {
                RelevantObjects.Add(graphicalObj);
            }
        }

        private bool IsRelevantObjectId(TObjectId objectId)
        {
            return !DocumentUtils.IsDocumentOrLibraryObjectId(objectId) && 
                objectId != TObjectId.ObjId_SchRoot;
        }

        /// <summary>
        /// Only replaces RelevantObjects; a null argument leaves the current list untouched.
        /// </summary>
        public void SetState_Object(IGraphicalObject graphicalObj)
        {
            if (graphicalObj != null) GetRelevantObjects(graphicalObj);
        }
    }
}
