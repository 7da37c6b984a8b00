// Stand-in for the host's interop enum RT_PCB.TPlaceRectangleCornerMode.
namespace RT_PCB
{
    public enum TPlaceRectangleCornerMode
    {
        PlaceRectangleCornerMode_Chamfer,
        eRectangleChamfer,
        eRectangleFillet,
        eRectangleRot,
        sharpCornerMode
    }
}
