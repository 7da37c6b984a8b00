namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

/// <summary>
/// Chooses which document a data object reads from.
/// </summary>
public enum PcbDesignViewSource
{
    /// <summary>
    /// The data object should use the document that was selected in the Application UI at the time of instantiation or when the invalidate method is called.
    /// </summary>
    ThisDocument,

    /// <summary>
    /// The data object should use the document open via the <see cref="string"/> document path property.
    /// </summary>
    SpecifyDocument
}
