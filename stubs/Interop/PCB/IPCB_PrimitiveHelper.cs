// Stand-in for the host's interop helper PCB.IPCB_PrimitiveHelper: calls on the interface it names.
using RT_PCB;

namespace PCB
{
    /// <summary>
    /// Forwards each call; BoundingRectangle converts the result into a CoordRect.
    /// </summary>
    public static class IPCB_PrimitiveHelper
    {
        public static Basic.TV7_Layer GetState_V7Layer(IPCB_Primitive primitive) => primitive.GetState_V7Layer();
        public static TV6_Layer GetState_Layer(IPCB_Primitive primitive) => primitive.GetState_Layer();
        public static TObjectId GetState_ObjectID(IPCB_Primitive primitive) => primitive.GetState_ObjectID();
        public static TViewableObjectID GetState_ViewableObjectID(IPCB_Primitive primitive) => primitive.GetState_ViewableObjectID();
        public static CoordRect BoundingRectangle(IPCB_Primitive primitive) => CoordRect.From(primitive.BoundingRectangle());
    }
}
