// Stand-in for the host's interop interface RT_ExpImpDxf.IAcadText.
namespace RT_ExpImpDxf
{
    public interface IAcadText : IAcadEntity
    {
        double GetHeight();
        double GetInsertionPointX();
        double GetInsertionPointY();
        double GetRotation();
        string GetText();
    }
}
