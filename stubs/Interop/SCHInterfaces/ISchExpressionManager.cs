// Stand-in for the host's interop interface SCHInterfaces.ISchExpressionManager.
using Rt_Schematic;
namespace SCHInterfaces
{
    public interface ISchExpressionManager
    {
        void ShowSmartEdit(string value, TObjectAttribute attribute, ISchDocumentCollection documents);
    }
}
