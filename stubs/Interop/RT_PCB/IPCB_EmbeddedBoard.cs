// Stand-in for the host's interop interface RT_PCB.IPCB_EmbeddedBoard.
namespace RT_PCB
{
    public interface IPCB_EmbeddedBoard : IPCB_Primitive
    {
        bool AreLayerStacksCompatible();
        IPCB_Board GetState_ChildBoard();
        int GetState_ColCount();
        void SetState_ColCount(int value);
        int GetState_ColMargin();
        void SetState_ColMargin(int value);
        int GetState_ColSpacing();
        void SetState_ColSpacing(int value);
        string GetState_DocumentPath();
        void SetState_DocumentPath(string value);
        bool GetState_Mirror();
        void SetState_Mirror(bool value);
        TEmbeddedBoardOriginMode GetState_OriginMode();
        void SetState_OriginMode(TEmbeddedBoardOriginMode value);
        double GetState_Rotation();
        void SetState_Rotation(double value);
        int GetState_RowCount();
        void SetState_RowCount(int value);
        int GetState_RowMargin();
        void SetState_RowMargin(int value);
        int GetState_RowSpacing();
        void SetState_RowSpacing(int value);
        bool GetState_TransmitBoardShape();
        void SetState_TransmitBoardShape(bool value);
        bool GetState_TransmitDimensions();
        void SetState_TransmitDimensions(bool value);
        bool GetState_TransmitDrillTable();
        void SetState_TransmitDrillTable(bool value);
        bool GetState_TransmitLayerStackTable();
        void SetState_TransmitLayerStackTable(bool value);
        int GetState_XLocation();
        void SetState_XLocation(int value);
        int GetState_YLocation();
        void SetState_YLocation(int value);
        void CollectTransmitParameters();
        bool GetState_TransmitLayersEnabled(Basic.TV7_Layer layer);
        void SetState_TransmitLayersEnabled(Basic.TV7_Layer layer, bool enabled);
        int GetState_TransmitParametersCount();
        string GetState_TransmitParametersName(int index);
        bool GetState_TransmitParametersEnabled(string parameterName);
        void SetState_TransmitParametersEnabled(string parameterName, bool enabled);
    }
}
