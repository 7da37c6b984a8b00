// Stand-in for the host's interop interface RT_SchDataModel.ISchDataDataProvider.
using System;
namespace RT_SchDataModel
{
    public interface ISchDataDataProvider
    {
        void GetData(out IntPtr argData, out int argSize);
        void SetData(IntPtr argData, int argSize);
    }
}
