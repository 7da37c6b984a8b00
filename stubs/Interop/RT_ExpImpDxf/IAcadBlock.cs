// Stand-in for the host's interop interface RT_ExpImpDxf.IAcadBlock.
namespace RT_ExpImpDxf
{
    public interface IAcadBlock
    {
        IAcadEntity GetItem(int argIndex);
        int GetItemsCount();
        string GetName();
        double GetOriginX();
        double GetOriginY();
        int GetSplineCount();
    }
}
