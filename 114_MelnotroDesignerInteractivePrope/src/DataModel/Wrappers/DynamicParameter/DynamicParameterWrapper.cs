/*
 * A read-only parameter whose name and value are fixed at construction. Most setters throw away
 * their input and most getters return constants: locked, not deletable, Mils, no position, font or
 * container. IsFavorite is the only mutable state and raises IsFavoriteChanged only when it
 * actually changes. Wrappers holds just this instance and Self points to it, so the wrapper acts
 * as its own one-member group. NotifyPropertiesChanged raises change notices for Name and Value so
 * that bindings read them again.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;

using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.DynamicParameter;

public class DynamicParameterWrapper : BaseExtrernalInterfaceWrapper, IDynamicParameter
{
    private readonly string name;
    private readonly string value;
    public event EventHandler IsFavoriteChanged;
    private bool isFavorite;

    public string TypeName => null;

    public string Name
    {
        get => name;
        // Assignments are thrown away, so the name set in the constructor never changes.
        set { }
    }

    public string Value
    {
        get => this.value;
        set { }
    }

    public bool IsDefinedValue => true;

    public bool IsOverriden => false;

    public bool VisibleValue
    {
        get => true;
        set { }
    }

    public bool Locked
    {
        get => true;
        set { }
    }

    public bool AllowSynchronize
    {
        get => false;
        set { }
    }

    public bool CanBeDeleted => false;

    public SmartNumericValue<int> X
    {
        get => null;
        set { }
    }

    public SmartNumericValue<int> Y
    {
        get => null;
        set { }
    }

    public TRotationBy90 Rotation
    {
        get => TRotationBy90.eRotate0;
        set { }
    }

    /// <summary>
    /// Always reports Mils, whatever the surrounding document uses.
    /// </summary>
    public MeasurementSystem MeasurementSystem => MeasurementSystem.Mils;

    public bool Autoposition
    {
        get => false;
        set { }
    }

    public string PositionDisplayText => null;

    public bool ShowVisible => false;

    public bool ShowName => true;

    public bool ShowLocked => true;

    public bool ShowLibrarySynchronize => false;

    public bool VisibleName
    {
        get => false;
        set { }
    }

    public ISchParameter Self { get; set; }

    public void RecalculateValue()
    {
    }

    public ISch_BasicContainer Container => null;

    public IEnumerable<ISchParameter> Wrappers { get; }

    public SchFontWrapper Font => null;

    public Common.TextJustification TextJustification
    {
        get => Common.TextJustification.BottomLeft;
        set { }
    }

    public bool IsFavorite
    {
        get => isFavorite;
        set
        {
            // Setting the current value again raises no event.
            if (isFavorite == value)
            {
                return;
            }

            isFavorite = value;
            IsFavoriteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public DynamicParameterWrapper(string name, string value)
        : base(value)
    {
        // A one-element array containing this instance, set before the fields are assigned.
        Wrappers = new[] { this };
        this.name = name;
        this.value = value;
        Self = this;
    }

    public override string ToString()
    {
        return "(dynamic param) " + base.ToString();
    }

    public void NotifyPropertiesChanged()
    {
        NotifyPropertyChanged(nameof(Name));
        NotifyPropertyChanged(nameof(Value));
    }

    public void Remove()
    {
        // Dynamic parameter cannot be deleted
    }
}
