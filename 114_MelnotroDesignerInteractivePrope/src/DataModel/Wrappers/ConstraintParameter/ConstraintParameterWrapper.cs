/*
 * Holds one constraint row's name and value in fields and raises a change notice on each set.
 * Setting Name also notifies DisplayName, which a subclass can derive differently by overriding
 * GetDisplayName. Visibility and removal are asked of the directive's data object each time. With
 * no data object, the row reads as hidden and removing it does nothing.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.Interfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.ConstraintParameter;

/// <summary>
/// Base of the constraint grid's rows. A row keeps its name and value; its visibility, renames
/// and removal go through the directive's data object. It is its own single-item group.
/// </summary>
public abstract class ConstraintParameterWrapper : BaseWrapper, IConstraintParameter
{
    public const string ClassNameParameterName = "ClassName";
    public const string DiffPairClassNameParameterName = "DifferentialPairClassName";
    public const string DiffPairNameParameterName = "DifferentialPair";

    private string name;
    private string value;

    protected ConstraintParameterWrapper(ISchConstraintGroupEditDataObject dataObject)
        : base((object)null)
    {
        DataObject = dataObject;
        Wrappers = new[] { this };
    }

    protected ConstraintParameterWrapper(string name, string value, ISchConstraintGroupEditDataObject dataObject)
        : this(dataObject)
    {
        this.name = name;
        this.value = value;
    }

    protected ISchConstraintGroupEditDataObject DataObject { get; }

    public IEnumerable<IConstraintParameter> Wrappers { get; }

    public virtual string Name
    {
        get => name;
        set
        {
            name = value;
            NotifyPropertyChanged(nameof(Name));
            NotifyPropertyChanged(nameof(DisplayName));
        }
    }

    public virtual string Value
    {
        get => value;
        set
        {
            this.value = value;
            NotifyPropertyChanged(nameof(Value));
        }
    }

    public string DisplayName => GetDisplayName();

    /// <summary>A rule is edited through the rule dialog; classes and pairs are renamed in place.</summary>
    public virtual bool DisableInPlaceEdit => true;

    public bool IsVisible
    {
        get => DataObject?.GetConstraintObjectVisibility(this) ?? false;
        set
        {
            DataObject?.SetConstraintObjectVisibility(this, value);
            // Unlike the Name and Value setters, this notice passes true as its second argument.
            NotifyPropertyChanged(nameof(IsVisible), true);
        }
    }

    protected virtual string GetDisplayName() => Name;

    /// <summary>
    /// Hides the base Remove, so removal goes through the data object only when the call is made
    /// through this type or a subclass.
    /// </summary>
    public new void Remove()
    {
        DataObject?.RemoveWrapper(this);
    }

    /// <summary>
    /// Raises all four properties so bindings reread the row, for example after the data object
    /// changed its visibility.
    /// </summary>
    public void NotifyPropertiesChanged()
    {
        NotifyPropertyChanged(nameof(Name));
        NotifyPropertyChanged(nameof(DisplayName));
        NotifyPropertyChanged(nameof(Value));
        NotifyPropertyChanged(nameof(IsVisible));
    }

    /// <summary>
    /// For example, a row with display name Rule and value 5 reads Rule:5.
    /// </summary>
    public override string ToString() => DisplayName + ":" + Value;
}
