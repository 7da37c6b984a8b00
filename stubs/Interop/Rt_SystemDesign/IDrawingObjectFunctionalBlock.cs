// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingObjectFunctionalBlock.
namespace Rt_SystemDesign
{
    public interface IDrawingObjectFunctionalBlock
    {
        string GetDesignator();
        void SetDesignator(string value);
        string GetSource();
        void SetSource(string value);
        string GetTitle();
        void SetTitle(string value);
    }
}
