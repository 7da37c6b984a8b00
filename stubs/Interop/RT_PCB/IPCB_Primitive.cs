// Stand-in for the host's interop interface RT_PCB.IPCB_Primitive.
namespace RT_PCB
{
    public interface IPCB_Primitive
    {
        TObjectId GetState_ObjectID();
        string GetState_DescriptorString();
        string GetState_UniqueId();
        string GetState_Handle();
        IPCB_Board GetState_Board();
        IPCB_Net GetState_Net();
        TV6_Layer GetState_Layer();
        bool GetState_InComponent();
        bool GetState_InPolygon();
        IPCB_Primitive Replicate();
        Basic.TCoordRect BoundingRectangle();
        void SetState_V7Layer(Basic.TV7_Layer layer);
        bool GetState_IsKeepout();
        Basic.TV7_Layer GetState_V7Layer();
        System.IntPtr I_ObjectAddress();
        bool GetState_InBoard();
        string GetState_ObjectIDString();
        TViewableObjectID GetState_ViewableObjectID();
        void BeginModify();
        void EndModify();
        int GetState_UnionIndex();
        IPCB_Component GetState_Component();
        void CancelModify();
        bool GetState_Moveable();
        void SetState_Moveable(bool value);
        void SetState_IsKeepout(bool value);
        void SetState_Net(IPCB_Net net);
        bool GetState_IsTenting_Top();
        void SetState_IsTenting_Top(bool value);
        bool GetState_IsTenting_Bottom();
        void SetState_IsTenting_Bottom(bool value);
        bool GetState_IsTestPoint_Top();
        void SetState_IsTestPoint_Top(bool value);
        bool GetState_IsTestPoint_Bottom();
        void SetState_IsTestPoint_Bottom(bool value);
        bool GetState_IsAssyTestPoint_Top();
        void SetState_IsAssyTestPoint_Top(bool value);
        bool GetState_IsAssyTestPoint_Bottom();
        void SetState_IsAssyTestPoint_Bottom(bool value);
        void SetState_Board(IPCB_Board board);
    }
}
