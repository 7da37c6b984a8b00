// Stand-in for the host's interop interface RT_CommonInterfaces.IRectangleD: a rectangle in floating-point coordinates.

namespace RT_CommonInterfaces
{
    public interface IRectangleD
    {
        double GetLeft();
        double GetTop();
        double GetRight();
        double GetBottom();
    }
}
