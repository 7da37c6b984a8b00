// Stand-in for the host's interop interface SCHInterfaces.ISchHarnessEntry.
namespace SCHInterfaces
{
    public interface ISchHarnessEntry : IBasicEntry, IGraphicalObject
    {
        int GetState_TextFontID();
        string GetState_DisplayString();
    }
}
