using System.Collections.Generic;

using Melnotro.Designer.InteractiveProperties.Contracts;

using InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessConnectionPointConnector;

namespace InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessConnector;

/// <summary>
/// Interface of <see cref="SchHarnessConnectionPointConnectorData"/>.
/// </summary>
public interface ISchHarnessConnectionPointConnector : IWrapperGroupEdit<ISchHarnessConnectionPointConnector>
{
    /// <summary>
    /// Gets the connector name.
    /// </summary>
    string ConnectorName { get; }

    /// <summary>
    /// Gets or sets the connector Id.
    /// </summary>
    string ConnectorId { get; set; }

    /// <summary>
    /// Gets the available connectors.
    /// </summary>
    IReadOnlyList<SchHarnessConnectionPointConnectorData> AvailableConnectors { get; }

    /// <summary>
    /// Gets the selected pins.
    /// </summary>
    string SelectedPins { get; }

    /// <summary>
    /// Gets the connector pins.
    /// </summary>
    IReadOnlyList<SchHarnessConnectionPointConnectorPinData> Pins { get; }
}
