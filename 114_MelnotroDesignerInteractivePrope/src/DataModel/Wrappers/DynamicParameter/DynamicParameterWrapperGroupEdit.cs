/*
 * Presents several DynamicParameterWrapper instances as one IDynamicParameter for editing a
 * multiple selection, using WrapperGroupEditBase. Each getter asks GetPropertyValue to read a
 * property from the wrapped parameters. Each setter throws away its input, so the group is as
 * read-only as its members. IsFavorite is kept on the group itself and is not passed to the
 * members. RecalculateValue is sent to every member. Wrappers and Remove are mapped to the base
 * class through explicit interface implementations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.DynamicParameter;

public class DynamicParameterWrapperGroupEdit : WrapperGroupEditBase<ISchParameter>, IDynamicParameter
{
    public event EventHandler IsFavoriteChanged;
    private bool isFavorite;

    /// <summary>
    /// Uses the base GetDefinedValue helper on the members' Value.
    /// </summary>
    public bool IsDefinedValue => GetDefinedValue(p => p.Value);
    public bool IsOverriden => false;

    /// <summary>
    /// True only if Wrappers is non-null and every member is non-null with CanBeDeleted true. An
    /// empty collection gives true because All holds vacuously. Members built from
    /// DynamicParameterWrapper always report false, so any non-empty group of them gives false.
    /// </summary>
    public bool CanBeDeleted => Wrappers?.All(x => x?.CanBeDeleted == true) == true;
    
    public string TypeName => GetPropertyValue(p => p.TypeName);

    public string Name
    {
        get => GetPropertyValue(p => p.Name);
        set { }
    }

    public string Value
    {
        get => GetPropertyValue(p => p.Value);
        set { }
    }

    public bool VisibleValue
    {
        get => GetPropertyValue(p => p.VisibleValue);
        set { }
    }

    public bool Locked
    {
        get => GetPropertyValue(p => p.Locked);
        set { }
    }

    public bool AllowSynchronize
    {
        get => GetPropertyValue(p => p.AllowSynchronize);
        set { }
    }

    public SmartNumericValue<int> X
    {
        get => GetPropertyValue(p => p.X);
        set { }
    }

    public SmartNumericValue<int> Y
    {
        get => GetPropertyValue(p => p.Y);
        set { }
    }

    public Rt_Schematic.TRotationBy90 Rotation
    {
        get => GetPropertyValue(p => p.Rotation);
        set { }
    }

    public MeasurementSystem MeasurementSystem => GetPropertyValue(p => p.MeasurementSystem);

    public bool Autoposition
    {
        get => GetPropertyValue(p => p.Autoposition);
        set { }
    }

    public string PositionDisplayText => GetPropertyValue(p => p.PositionDisplayText);

    public bool ShowVisible => GetPropertyValue(p => p.ShowVisible);

    public bool ShowName => GetPropertyValue(p => p.ShowName);

    public bool ShowLocked => GetPropertyValue(p => p.ShowLocked);

    public bool ShowLibrarySynchronize => GetPropertyValue(p => p.ShowLibrarySynchronize);

    public bool VisibleName
    {
        get => GetPropertyValue(p => p.VisibleName);
        set { }
    }

    public ISchParameter Self { get; set; }

    public SchFontWrapper Font => GetPropertyValue(p => p.Font);

    public TextJustification TextJustification
    {
        get => GetPropertyValue(p => p.TextJustification);
        set { }
    }

    public Rt_Schematic.ISch_BasicContainer Container => GetPropertyValue(p => p.Container);

    /// <summary>
    /// Favorite state belongs to the group alone, so toggling it does not change any member's
    /// IsFavorite.
    /// </summary>
    public bool IsFavorite
    {
        get => isFavorite;
        set
        {
            if (isFavorite == value)
            {
                return;
            }

            isFavorite = value;
            IsFavoriteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Convenience constructor for use without a view model. It passes null for the view model.
    /// </summary>
    public DynamicParameterWrapperGroupEdit(IEnumerable<DynamicParameterWrapper> wrappers,
        IEnumerable<IDataObject> dataObjects, IAnalyticsService analyticsService)
        : this(wrappers, dataObjects, null, analyticsService) { }

    public DynamicParameterWrapperGroupEdit(IEnumerable<DynamicParameterWrapper> wrappers,
        IEnumerable<IDataObject> dataObjects, IViewModel viewModel, IAnalyticsService analyticsService)
        : base(wrappers, dataObjects, viewModel, analyticsService)
    {
        // Self points to the group, in the same way a single wrapper's Self points to itself.
        Self = this;
    }

    public override string ToString()
    {
        return "(dynamic param group) " + base.ToString();
    }

    public void RecalculateValue()
    {
        // The null check covers a base that exposes no wrappers. For DynamicParameterWrapper
        // members each call does nothing.
        if (Wrappers != null)
        {
            foreach (var wrapper in Wrappers)
            {
                wrapper.RecalculateValue();
            }
        }
    }

    public void NotifyPropertiesChanged()
    {
        OnPropertyChanged(nameof(Name));
        OnPropertyChanged(nameof(Value));
    }
    /// <summary>
    /// Explicit implementation that exposes the base Wrappers collection as the interface's
    /// ISchParameter sequence.
    /// </summary>
    IEnumerable<ISchParameter> IWrapperGroupEdit<ISchParameter>.Wrappers => base.Wrappers;
    /// <summary>
    /// Remove goes to the base group logic and does not call the members' Remove, which does
    /// nothing.
    /// </summary>
    void IWrapperGroupEdit.Remove() => base.Remove();
}
