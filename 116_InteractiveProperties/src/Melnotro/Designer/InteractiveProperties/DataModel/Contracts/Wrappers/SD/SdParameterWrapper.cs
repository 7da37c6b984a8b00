/*
 * Each property reads the host parameter through ParentObject. It gives null, false or the default
 * when the wrapped object is not a drawing-object parameter. The three position properties share
 * one Position. A write takes the current Position, lets PositionService derive a changed one from
 * the single argument given, and writes it back whole through SetPosition. NotifyPropertiesChanged
 * raises every property without the flag that the setters pass.
 */
using Melnotro.Designer.InteractiveProperties.DataModel;
using Rt_SystemDesign;
using InteractiveProperties.Providers.SD.DataModel.Services;

namespace Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;

/// <summary>
/// One row of a system-design object's parameter grid: each edit goes straight to the host's
/// parameter and is told as an edit made through the wrapper.
/// </summary>
public class SdParameterWrapper : BaseExtrernalInterfaceWrapper, ISdParameter
{
    public SdParameterWrapper(object containedObject) : base(containedObject)
    {
    }

    /// <summary>
    /// Null when the wrapped object is not a drawing-object parameter.
    /// </summary>
    protected IDrawingObjectParameter? ParentObject => WrappedObject as IDrawingObjectParameter;

    public string? Name
    {
        get => ParentObject?.GetName();
        set
        {
            ParentObject?.SetName(value);
            NotifyPropertyChanged(nameof(Name), true);
        }
    }

    public string? Value
    {
        get => ParentObject?.GetValue();
        set
        {
            ParentObject?.SetValue(value);
            NotifyPropertyChanged(nameof(Value), true);
        }
    }

    public bool Visible
    {
        get => ParentObject?.GetVisible() ?? false;
        set
        {
            ParentObject?.SetVisible(value);
            NotifyPropertyChanged(nameof(Visible), true);
        }
    }

    public FontStyle FontStyle
    {
        get => ParentObject?.GetFontStyle() ?? default;
        set
        {
            ParentObject?.SetFontStyle(value);
            NotifyPropertyChanged(nameof(FontStyle), true);
        }
    }

    /// <summary>
    /// Fetched from the host on each read, and the default when there is no parameter.
    /// </summary>
    private Position Position => ParentObject?.GetPosition() ?? default;

    public double PositionX
    {
        get => Position.X;
        // Only positionX is passed, so the service gets the current position plus the new X.
        // PositionY and Autoposition do the same with their own argument.
        set => SetPosition(PositionService.GetChangedPosition(Position, positionX: value), nameof(PositionX));
    }

    public double PositionY
    {
        get => Position.Y;
        set => SetPosition(PositionService.GetChangedPosition(Position, positionY: value), nameof(PositionY));
    }

    public bool Autoposition
    {
        get => Position.Autoposition;
        set => SetPosition(PositionService.GetChangedPosition(Position, autoposition: value), nameof(Autoposition));
    }

    public bool ShowPropertyName
    {
        get => ParentObject?.GetShowPropertyName() ?? false;
        set
        {
            ParentObject?.SetShowPropertyName(value);
            NotifyPropertyChanged(nameof(ShowPropertyName), true);
        }
    }

    public bool LockPropertyValue
    {
        get => ParentObject?.GetLockPropertyValue() ?? false;
        set
        {
            ParentObject?.SetLockPropertyValue(value);
            NotifyPropertyChanged(nameof(LockPropertyValue), true);
        }
    }

    private void SetPosition(Position position, string propertyName)
    {
        // The whole position is written even when only one field changed, and the notice names the
        // property that was edited.
        ParentObject?.SetPosition(position);
        NotifyPropertyChanged(propertyName, true);
    }

    public void NotifyPropertiesChanged()
    {
        NotifyPropertyChanged(nameof(Name));
        NotifyPropertyChanged(nameof(Value));
        NotifyPropertyChanged(nameof(Visible));
        NotifyPropertyChanged(nameof(FontStyle));
        NotifyPropertyChanged(nameof(PositionX));
        NotifyPropertyChanged(nameof(PositionY));
        NotifyPropertyChanged(nameof(Autoposition));
        NotifyPropertyChanged(nameof(ShowPropertyName));
        NotifyPropertyChanged(nameof(LockPropertyValue));
    }
}
