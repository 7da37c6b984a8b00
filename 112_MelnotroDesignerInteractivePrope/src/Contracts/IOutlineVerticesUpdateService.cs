using Melnotro.Designer.InteractiveProperties.Contracts;

using System;
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
/// <summary>
/// Applies vertex edits and moves outline vertices to and from CSV files.
/// </summary>
public interface IOutlineVerticesUpdateService
{
    /// <summary>
    /// New vertices are created through the addVertex callback, which receives the position at
    /// which to insert.
    /// </summary>
    public void UpdateVertexes(ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> polySegments, List<PcbPolyEdgeEditingResult> items, Action<int> addVertex);

    /// <summary>
    /// Exports the current vertex collection from the view to the CSV, allowing each user to select a file to save the data to.
    /// </summary>
    /// <remarks>
    /// This function retrieves the vertex data from the view in the specified view and exports it to a CSV formatted string. 
    /// The data is then opened in a command line text export window, allowing the user to save the string to a file.
    /// </remarks>
    /// <param name="view">The view containing the vertex data. Must be of type <see cref="Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.PolyLineSegmentsCollectionControl"/>.</param>
    /// <exception cref="ArgumentException">Thrown when the provided view is null or not of the expected type.</exception>
    void ExportToCsv(object view, MeasurementSystem measurementSystem);

    /// <summary>
    /// Imports vertex data from a CSV file and updates the vertices from the data.
    /// </summary>
    void ImportFromCsv(ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> polySegments, IMeasurementSystemProvider measurementProvider, Action<IAccumulableCommandDescriptor>? submitAction = null);
}
