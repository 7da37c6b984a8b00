/*
 * Parameters is a copy taken at construction, so later changes to the passed sequence do not alter
 * the group. Every property read goes through Get. Every write goes through Set, which writes the
 * value to each parameter in turn and then raises one change for the group.
 */
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;
using Rt_SystemDesign;

namespace InteractiveProperties.Providers.SD.DataModel.Wrappers;

/// <summary>
/// One row of the merged parameter grid of several selected objects: it stands for their
/// same-named parameters, shows the value they share and writes an edit to each of them.
/// </summary>
public class SdParameterWrapperGroup : ISdParameter, INotifyPropertyChanged
{
    public SdParameterWrapperGroup(IEnumerable<ISdParameter> parameters, IEnumerable<IDataObject> dataObjects)
    {
        Parameters = parameters.ToList();
        // Kept as given, unlike Parameters, which is copied.
        DataObjects = dataObjects;
    }

    public IReadOnlyList<ISdParameter> Parameters { get; }

    public IEnumerable<IDataObject> DataObjects { get; }

    public event PropertyChangedEventHandler? PropertyChanged;

    public string? Name { get => Get(p => p.Name); set => Set(p => p.Name = value, nameof(Name)); }

    public string? Value { get => Get(p => p.Value); set => Set(p => p.Value = value, nameof(Value)); }

    public bool Visible { get => Get(p => p.Visible); set => Set(p => p.Visible = value, nameof(Visible)); }

    public FontStyle FontStyle { get => Get(p => p.FontStyle); set => Set(p => p.FontStyle = value, nameof(FontStyle)); }

    public double PositionX { get => Get(p => p.PositionX); set => Set(p => p.PositionX = value, nameof(PositionX)); }

    public double PositionY { get => Get(p => p.PositionY); set => Set(p => p.PositionY = value, nameof(PositionY)); }

    public bool Autoposition { get => Get(p => p.Autoposition); set => Set(p => p.Autoposition = value, nameof(Autoposition)); }

    public bool ShowPropertyName { get => Get(p => p.ShowPropertyName); set => Set(p => p.ShowPropertyName = value, nameof(ShowPropertyName)); }

    public bool LockPropertyValue { get => Get(p => p.LockPropertyValue); set => Set(p => p.LockPropertyValue = value, nameof(LockPropertyValue)); }

    public void NotifyPropertiesChanged()
    {
        foreach (var parameter in Parameters)
        {
            // Each member refreshes its own bindings first. The group then raises a change with an
            // empty name for all of its properties.
            parameter.NotifyPropertiesChanged();
        }

        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
    }

    /// <summary>The value every parameter shares; default when they differ.</summary>
    private T? Get<T>(Func<ISdParameter, T> getter)
    {
        // Take(2) stops after a second distinct value, which is all that is needed to know the
        // values differ. For example, values 5, 5, 7 give [5, 7], so default is returned. The same
        // holds with no parameters, as the list is then empty. Visible thus reads false, and
        // PositionX reads 0, when the values differ.
        var values = Parameters.Select(getter).Distinct().Take(2).ToList();
        return values.Count == 1 ? values[0] : default;
    }

    private void Set(Action<ISdParameter> setter, string propertyName)
    {
        foreach (var parameter in Parameters)
        {
            // No check is made that a write succeeded; each parameter's own setter decides.
            setter(parameter);
        }

        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
