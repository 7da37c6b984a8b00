// Stand-in for the host's interop interface SCHInterfaces.ISchComponent.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface ISchComponent
    {
        bool GetShowHiddenPins();
        int GetState_ComponentKind();
        int GetState_CurrentPartID();
        bool GetState_DesignatorLocked();
        byte GetState_DisplayMode();
        bool GetState_PartIdLocked();
        bool GetState_PinsMoveable();
        bool GetState_ShowHiddenFields();
        bool GetState_UseDBTableName();
        bool GetState_UseLibraryName();
        bool GetState_ShowHiddenPins();
        TRotationBy90 GetState_Orientation();
        bool GetState_IsMirrored();
        IDesignator GetState_Designator();
        ISchParameter GetState_Comment();
        void SetState_Dimmed(bool value);
        ISchDocument GetDocument();
        IImplementation GetState_ImplementationCurrentByModelType(string modelType);
        object GetState_VariantComponent();
        bool GetState_HasVariantComponent();
        ISchParameter GetState_ParameterByName(string name);
    }
}
