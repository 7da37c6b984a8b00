/*
 * Change-notifying thickness pattern with a fixed id and system flag, editable name and thickness
 * text, and a read-only millimetre value.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace InteractiveProperties.Providers.SD.DataModel.Wrappers;

public interface ISdThicknessPattern : INotifyObject
{
    public int Id { get; }

    public bool IsSystem { get; }

    public string Name { get; set; }

    public string Thickness { get; set; }

    public double ThicknessInMm { get; }
}
