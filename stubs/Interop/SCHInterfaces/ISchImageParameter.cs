// Stand-in for the host's interop interface SCHInterfaces.ISchImageParameter: a harness physical-model image parameter.
using Rt_Schematic;

namespace SCHInterfaces
{
    public interface ISchImageParameter
    {
        TPhysicalModelViewType GetState_ViewType();
        void SetState_ViewType(TPhysicalModelViewType value);
        string GetState_ViewName();
        void SetState_ViewName(string value);
        TPhysicalModelViewSide GetState_ViewSide();
        void SetState_ViewSide(TPhysicalModelViewSide value);
        TRotationBy90 GetState_Rotation();
        void SetState_Rotation(TRotationBy90 value);
        double GetState_Zoom();
        void SetState_Zoom(double value);
        int GetState_Width();
        void SetState_Width(int value);
        int GetState_Height();
        void SetState_Height(int value);
        bool GetState_KeepAspectRatio();
        void SetState_KeepAspectRatio(bool value);
        string GetState_AssociatedPartUniqueId();
        void SetState_AssociatedPartUniqueId(string value);
        void SetState_IsMainModel(bool value);
        void SetState_LibraryPath(string value);
        void SetState_ModelName(string value);
        void SetState_IsModelManaged(bool value);
        void SetState_IsHidden(bool value);
    }
}
