// Stand-in for the host's interop interface SCHInterfaces.ISchPin.
namespace SCHInterfaces
{
    public interface ISchPin
    {
        string GetState_Name();
        bool GetState_HidePinNameAsFunction();
        void SetState_HidePinNameAsFunction(bool value);
        int GetDefinedFunctionsCount();
        string GetDefinedFunction(int index);
        int GetSelectedFunctionsCount();
        string GetSelectedFunction(int index);
        void AddSelectedFunction(string functionName);
        void RemoveSelectedFunctionByName(string functionName);
        void GraphicallyInvalidate();
    }
}
