// Stand-in for the host's interop interface RT_SchDataModel.ISchDataPinFunctions: the alternate function names of a pin, numbered from 1.
namespace RT_SchDataModel
{
    public interface ISchDataPinFunctions
    {
        int GetFunctionCount();
        string GetFunction(int index);
        void AddFunction(string function);
        bool Contains(string function);
        void CopyFrom(ISchDataPinFunctions source);
        void RemoveFunction(int index);
        void RemoveFunctionByName(string function);
        void Clear();
        string GetFunctionsAsString();
    }
}
