// Stand-in for the host's interop interface PCBInterfaces.IPCB_DrillTableSU.
namespace PCBInterfaces
{
    public interface IPCB_DrillTableSU : RT_PCB.IPCB_SmartUnionObject, RT_PCB.IPCB_Primitive
    {
        void Invalidate();
        RT_PCB.IPCB_Text GetState_UseFont();
        void ConfigureDrillSymbols();
        void ConfigureDrillTable();
        RT_PCB.TSmartUnionAlignmentType GetState_Alignment();
        void SetState_Alignment(RT_PCB.TSmartUnionAlignmentType value);
        IPCB_DrillTableColumns GetState_Columns();
        RT_PCB.TDrillTableStyle GetState_DrillTableStyle();
        void SetState_DrillTableStyle(RT_PCB.TDrillTableStyle value);
        int GetState_ImperialPrec();
        void SetState_ImperialPrec(int value);
        int GetState_MetricPrec();
        void SetState_MetricPrec(int value);
        bool GetState_IncludeTotal();
        void SetState_IncludeTotal(bool value);
        int GetState_LayerPairIndex();
        void SetState_LayerPairIndex(int value);
        int GetState_LineWidth();
        void SetState_LineWidth(int value);
        RT_PCB.TUnit GetState_PrimaryUnits();
        void SetState_PrimaryUnits(RT_PCB.TUnit value);
        double GetState_Rotation();
        void SetState_Rotation(double value);
        bool GetState_UseSecondaryUnits();
        void SetState_UseSecondaryUnits(bool value);
        int GetState_X1Location();
        int GetState_Y1Location();
        void MoveToXY(int x, int y);
    }
}
