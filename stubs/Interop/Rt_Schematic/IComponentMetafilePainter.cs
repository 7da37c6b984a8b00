// Stand-in for the host's interop interface Rt_Schematic.IComponentMetafilePainter.
namespace Rt_Schematic
{
    public interface IComponentMetafilePainter
    {
        void SetComponent(string componentName, string documentPath);
        void DrawToMetafile(int partId, Rt_Util.TPaintColorMode colorMode, Rt_Util.TPaintScaleMode scaleMode, string fileName);
    }
}
