/*
 * Turns a graphical object into a one-line JSON identity and hands it to the client's macro
 * recorder while a recording is running. AddRecord checks the recorder state,
 * GetIdentifyingStringForGraphicalObject turns a null object into the marker "NIL", and
 * GetDataObjectForGraphicalObject fills a JsonDataObject from the object's type id, unique id and
 * ordered bounding rectangle. JsonDataObject converts to and from JSON through Newtonsoft.Json
 * with ToString and FromString.
 */
using System;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.Utils.RecordReplayTool
{
    public class JsonDataObject
    {
        public JsonDataObject()
        {
            
        }
        
        public int Type { get; set; }
        public string UniqueId { get; set; }
        public int LowX  { get; set; }
        public int LowY { get; set; }
        public int HighX { get; set; }
        public int HighY { get; set; }
        public string Hash { get; set; }

        /// <summary>
        /// Reverses ToString: property names in the text are matched to this class's properties.
        /// </summary>
        public static JsonDataObject FromString(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<JsonDataObject>(data);
        }
        
        public override string ToString()
        {
            // Formatting.None writes the JSON with no line breaks, so one record fits on one line.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.None);
        }
    }
    public static class RecordReplayToolUtils
    {
        public static string GetIdentifyingStringForGraphicalObject(IGraphicalObject graphicalObject)
        {
            if(graphicalObject == null)
                return "NIL";
            return GetDataObjectForGraphicalObject(graphicalObject).ToString();

        }

        /// <summary>
        /// Expects a non-null object, since it reads the bounding rectangle at once; only
        /// GetIdentifyingStringForGraphicalObject checks for null.
        /// </summary>
        public static JsonDataObject GetDataObjectForGraphicalObject(IGraphicalObject graphicalObject)
        {
            var boundingRectangle = graphicalObject.GetState_OwnBoundingRectangle();
            var obj = new JsonDataObject();
            var lowX = boundingRectangle.x1; 
            var highX = boundingRectangle.x2;
            var lowY = boundingRectangle.y1;
            var highY = boundingRectangle.y2;
            // Stores each axis with Low at most High: corners x1=500, x2=100 are passed to
            // CoordSwap, and LowX=100, HighX=500 are stored.
            if (highX < lowX)
            {
                GeometryUtils.CoordSwap(ref highX, ref lowX);
            }

            if (highY < lowY)
            {
                GeometryUtils.CoordSwap(ref highY, ref lowY);
            }
            
            obj.Type = (int)graphicalObject.GetState_ObjectId();
            obj.UniqueId = graphicalObject.GetState_UniqueId();
            obj.LowX = lowX; 
            obj.HighX = highX;
            obj.LowY = lowY;
            obj.HighY = highY;
            obj.Hash = string.Empty;
            
            return obj;
        }

        public static void AddRecord(string keyValue, IGraphicalObject graphicalObject)
        {
            var macroManager = DXP.GlobalVars.Client?.GetMacroManager();
            // With no client, no macro manager or a state other than msRecording, the call does
            // nothing.
            if (macroManager == null || macroManager.GetState() != RT_ClientServerInterface.TMacroManagerState.msRecording) { return; }
            macroManager.AddRecord("SCH", keyValue, GetIdentifyingStringForGraphicalObject(graphicalObject));
        }
    }
}
