namespace Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;

/// <summary>
/// Which source the panel is showing properties for.
/// </summary>
public enum PropertiesPanelDisplayMode
{
    DocumentPrimitiveProperties,
    DefaultPrimitiveProperties,
    EmbeddedProperties,
    DialogProperties,
    MultipleSelected,
    Creation,
    Insertion,
    Normal,
    Document,
    DoubleClickObject,
    Server,
    ServerInline,
    EditingDocumentNormalizedPreviouslyModified,
    DocumentOptions,
    Settings
}
