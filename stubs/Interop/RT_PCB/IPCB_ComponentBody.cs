// Stand-in for the host's interop interface RT_PCB.IPCB_ComponentBody.
namespace RT_PCB
{
    public interface IPCB_ComponentBody : IPCB_Primitive
    {
        bool GetOverrideColor();
        void SetOverrideColor(bool value);
        uint GetBodyColor3D();
        void SetBodyColor3D(uint value);
        float GetBodyOpacity3D();
        void SetBodyOpacity3D(float value);
        bool ChooseFile(ref string fileName);
        bool ChooseModel(ref string fileName);
        TBoardSide GetBodyProjection();
        void SetBodyProjection(TBoardSide value);
        IPCB_Model GetModel();
        int GetOverallHeight();
        void SetOverallHeight(int value);
        int GetStandoffHeight();
        void SetStandoffHeight(int value);
        string GetState_Identifier();
        void SetState_Identifier(string value);
        T3DModelType GetState_ModelType();
        void SetState_ModelType(T3DModelType value);
        int GetState_SnapCount();
        void SetState_SnapCount(int value);
        TCoordPoint3D GetState_SnapPoint(int index);
        void SetState_SnapPoint(int index, TCoordPoint3D value);
        int GetState_SnapPointX();
        void SetState_SnapPointX(int value);
        int GetState_SnapPointY();
        void SetState_SnapPointY(int value);
        string GetTexture();
        void SetTexture(string value);
        TCoordPoint GetTextureCenter();
        void SetTextureCenter(TCoordPoint value);
        double GetTextureRotation();
        void SetTextureRotation(double value);
        TCoordPoint GetTextureSize();
        void SetTextureSize(TCoordPoint value);
        void LoadGenericModelFromFile(string fileName, bool embed);
        void RecreateModel();
        void UpdateModelFromDisk();
    }
}
