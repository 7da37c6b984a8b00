/*
 * Describes an editable polygon outline: its segments as a view-model collection, its region
 * shapes, whether it sits in a library or on a board, and indexed get and set of each vertex's X,
 * Y and angle. Vertices can be inserted, deleted, imported or pasted at an index, and the whole
 * shape can be moved.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

using Basic;

using RT_PCB;

using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
public interface IPolygonalObject : IDataObject, IMeasurementSystemProvider
{
    ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> PolySegments { get; }
    IPCB_RegionShape PcbRegionShape { get; }
    IPCB_RegionShape2 PcbRegionShape2 { get; }
    bool IsInPcbLibrary { get; }
    bool IsInBoard { get; }
    void MoveToXY(int x, int y);
    bool IsPolySegmentsEditable { get; }
    int VertexCount { get; }
    void InsertPolySegmentAt(int index);
    void DeletePolySegmentAt(int index);
    void ImportVertices(IReadOnlyList<OutlineVertexData> vertices);
    void PasteVerticesData(int pasteVertIndex, OutlineVertexData[] vertexPasteDataArr);
    int GetX(int vertIndex);
    int GetY(int vertIndex);
    double GetAngle(int vertIndex);
    void SetX(int x, int vertIndex);
    void SetY(int y, int vertIndex);
    void SetAngle(double angle, int vertIndex);
    /// <summary>
    /// These members are internal, so only this assembly can reach them, and separate Get and Set
    /// translations keep the read and write conversions apart.
    /// </summary>
    internal int TranslateXCoordForGet(int value);
    internal int TranslateYCoordForGet(int value);
    internal int TranslateXCoordForSet(int value);
    internal int TranslateYCoordForSet(int value);
}
