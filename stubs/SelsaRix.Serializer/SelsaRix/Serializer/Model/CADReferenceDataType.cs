// Stand-in for the SelsaRix serializer's SelsaRix.Serializer.Model.CADReferenceDataType.
namespace SelsaRix.Serializer.Model
{
    public enum CADReferenceDataType
    {
        NotSpecified,
        Preview,
        File,
        Drawing,
        DrawingDXF,
        ModelStep,
        ModelSTL,
        Web3DPDFViews,
        EmbeddedPDFViews,
        Web3D
    }
}
