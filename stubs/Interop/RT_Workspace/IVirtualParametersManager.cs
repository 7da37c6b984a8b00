// Stand-in for the host's interop interface RT_Workspace.IVirtualParametersManager: text overlays on parts, nets and pins by physical name.
namespace RT_Workspace
{
    public interface IVirtualParametersManager
    {
        void AddComponentVirtualParameter(string physicalName, string text, uint color);
        void AddNetVirtualParameter(string physicalName, string text, uint color);
        void AddPinVirtualParameter(string physicalName, string text, uint color);
        void SetComponentVirtualParameter(string physicalName, string text, uint color, bool isHidden);
        void SetNetVirtualParameter(string physicalName, string text, uint color, bool isHidden);
        void SetPinVirtualParameter(string physicalName, string text, uint color, bool isHidden);
        void ClearVirtualParameters();
        void ShowComponentsVirtualParameters(bool show, string physicalName);
        void ShowPinsVirtualParameters(bool show, string physicalName);
        void ShowNetsVirtualParameters(bool show, string physicalName);
    }
}
