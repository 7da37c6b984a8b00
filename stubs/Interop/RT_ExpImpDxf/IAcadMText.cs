// Stand-in for the host's interop interface RT_ExpImpDxf.IAcadMText.
namespace RT_ExpImpDxf
{
    public interface IAcadMText : IAcadEntity
    {
        uint GetAttachmentPoint();
        double GetHeight();
        double GetInsertionPointX();
        double GetInsertionPointY();
        double GetRotation();
        string GetText();
        double GetWidth();
    }
}
