using SharpDX.Mathematics.Interop;

namespace Melnotro.GeometryMaker
{
    /// <summary>
    /// Keeps the named geometry groups a view draws into, and measures text in world units.
    /// </summary>
    public interface I2DGeometryMaker
    {
        IDrawTransform WorldTransform { get; set; }
        IGeometryGroupContext CreateOrFindGroup(IGeometryGroupContext parent, string groupId);
        bool CreateOrFindEmptyGroup(IGeometryGroupContext parent, string groupId, out IGeometryGroupContext group);
        bool HasGroup(string parentGroupId, string groupId, bool recursive);
        void ClearGroup(string parentGroupId, string groupId);
        RawVector2 MeasureString(string text, FontInfo font, bool includeExtent = false, bool forPrecisionDraw = false);
        void Draw(I2DGraphics graphics, RawRectangleF drawRect, float zoom);
    }
}
