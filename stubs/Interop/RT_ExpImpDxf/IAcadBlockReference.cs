// Stand-in for the host's interop interface RT_ExpImpDxf.IAcadBlockReference.
namespace RT_ExpImpDxf
{
    public interface IAcadBlockReference : IAcadEntity
    {
        double GetInsertionPointX();
        double GetInsertionPointY();
        string GetName();
        double GetRotation();
        double GetXScaleFactor();
        double GetYScaleFactor();
    }
}
