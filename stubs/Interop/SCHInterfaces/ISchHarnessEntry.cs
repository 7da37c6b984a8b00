// Stand-in for the host's interop interface SCHInterfaces.ISchHarnessEntry.
namespace SCHInterfaces
{
    public interface ISchHarnessEntry : IBasicEntry, IGraphicalObject
    {
        int GetState_TextFontID();
        string GetState_DisplayString();
        string GetState_HarnessType();
        void SetState_HarnessType(string value);
        bool GetState_HarnessTypeInferred();
        void SetState_HarnessTypeInferred(bool value);
        bool GetState_IsHarnessObject();
        void SetState_IsHarnessObject(bool value);
    }
}
