// Stand-in for the host's interop interface Rt_SystemDesign.ILinkedPropertySource.
namespace Rt_SystemDesign
{
    public interface ILinkedPropertySource
    {
        object GetPrimitiveFont();
        string GetValue();
        void SetValue(string value);
        bool GetVisible();
        void SetVisible(bool value);
        FontStyle GetFontStyle();
        void SetFontStyle(FontStyle value);
        Position GetPosition();
        void SetPosition(Position value);
        bool GetLockPropertyValue();
        void SetLockPropertyValue(bool value);
        bool GetShowPropertyName();
        void SetShowPropertyName(bool value);
    }
}
