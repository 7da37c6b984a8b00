using RT_PCB;


namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

/// <summary>
/// Represents a filter for PCB pad or via templates. Allows for the definition of criteria to determine 
/// whether a specific <see cref="IPCB_PadViaTemplate"/> instance should be included in filtered operations.
/// </summary>
public delegate bool PadViaTemplateFilter(IPCB_PadViaTemplate template);
