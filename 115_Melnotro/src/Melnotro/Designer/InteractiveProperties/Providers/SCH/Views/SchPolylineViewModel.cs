/*
 * Shows one or more polyline data objects as editable properties, adding line style, start and end
 * line shapes and line shape size to what SchPolygonViewModel provides. Each of these properties
 * reads through the base's GetDataObjectPropertyValue and writes through
 * SetDataObjectPropertyValue, keyed by a property-name string, then raises OnPropertyChanged for
 * itself. A per-property bool flag guards each setter, so a write made while that same property's
 * notification is still being raised is ignored instead of recursing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Autofac;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;

[WarmUp]
[MarkPropertiesToViewUpdate]
public class SchPolylineViewModel : SchPolygonViewModel
{
    /// <summary>
    /// Reentrancy flags, one per editable property; each is true only while its own setter runs and
    /// is reset in a finally block.
    /// </summary>
    private bool supressLineStyle;
    private bool supressStartLineShape;
    private bool supressEndLineShape;
    private bool supressLineShapeSize;

    public bool SchSchPolylineImage { get; set; }

    /// <summary>
    /// Builds a new list on each call, holding only SchLocationBehavior.
    /// </summary>
    public override IEnumerable<Type> GetAssociatedBehaviorTypes()
    {
        return new List<Type>() { typeof(SchLocationBehavior) };
    }

    [ViewGeneratorIgnore]
    public override Type DataObjectType => typeof(SchPolylineDataObject);

    [ViewGeneratorIgnore]
    public IEnumerable<SchPolylineDataObject> DataObjects
    {
        get
        {
            // Cast runs lazily during enumeration, so an element that is not a
            // SchPolylineDataObject fails only when it is reached; a null backing collection gives
            // null, not an empty sequence.
            return DataObjectsInternal?.Cast<SchPolylineDataObject>();
        }
        set
        {
            // Reference comparison: assigning the same collection instance again raises no change
            // notification.
            if (DataObjectsInternal == value)
            {
                return;
            }

            DataObjectsInternal = value;
            OnPropertyChanged(nameof(DataObjects));
        }
    }

    [ViewGeneratorIgnore]
    public override string DataObjectTypeDisplayName => "Polyline";

    [ViewGeneratorIgnore]
    public override string DefaultFocusedPropertyName => "LineWidth";

    [DisplayName("Line Style")]    [UseInViewUpdate]    
    public Rt_Schematic.TLineStyle LineStyle
    {
        get => GetLineStyle();
        set
        {
            // If a PropertyChanged handler assigns LineStyle again during SetLineStyle, the flag
            // is still set and that nested assignment is dropped; the finally clears the flag even
            // when the write throws, so later edits still go through.
            if (!supressLineStyle)
            {
                try
                {
                    supressLineStyle = true;
                    SetLineStyle(value);
                }
                finally
                {
                    supressLineStyle = false;
                }
            }
        }
    }

    [DisplayName("Start Line Shape")]    [UseInViewUpdate]    
    public Rt_Schematic.TLineShape StartLineShape
    {
        get => GetStartLineShape();
        set
        {
            // Same reentrancy guard as LineStyle, applied to the start shape.
            if (!supressStartLineShape)
            {
                try
                {
                    supressStartLineShape = true;
                    SetStartLineShape(value);
                }
                finally
                {
                    supressStartLineShape = false;
                }
            }
        }
    }

    [DisplayName("End Line Shape")]    [UseInViewUpdate]    
    public Rt_Schematic.TLineShape EndLineShape
    {
        get => GetEndLineShape();
        set
        {
            if (!supressEndLineShape)
            {
                try
                {
                    supressEndLineShape = true;
                    SetEndLineShape(value);
                }
                finally
                {
                    supressEndLineShape = false;
                }
            }
        }
    }

    [DisplayName("Line Shape Size")]    [UseInViewUpdate]    
    public Rt_Schematic.TSize LineShapeSize
    {
        get => GetLineShapeSize();
        set
        {
            // Same guard again; only a nested write to LineShapeSize is blocked, so writes to the
            // other properties from a handler still go through.
            if (!supressLineShapeSize)
            {
                try
                {
                    supressLineShapeSize = true;
                    SetLineShapeSize(value);
                }
                finally
                {
                    supressLineShapeSize = false;
                }
            }
        }
    }

    private Rt_Schematic.TLineStyle GetLineStyle()
    {
        // With no data objects assigned, returns the type's default without querying, so the
        // property can be read before any data objects are set.
        if (DataObjectsInternal is null)
        {
            return default(Rt_Schematic.TLineStyle);
        }

        // The string key and the cast type must stay in step with what GetDataObjectPropertyValue
        // returns for that name; a mismatch fails at run time, not at compile time.
        return (Rt_Schematic.TLineStyle)GetDataObjectPropertyValue("LineStyle");
    }

    private void SetLineStyle(Rt_Schematic.TLineStyle newValue)
    {
        // Writes first, then notifies, so listeners that re-read LineStyle through the getter see
        // the new value.
        SetDataObjectPropertyValue("LineStyle", newValue);

        OnPropertyChanged(nameof(LineStyle));
    }

    private Rt_Schematic.TLineShape GetStartLineShape()
    {
        if (DataObjectsInternal is null)
        {
            return default(Rt_Schematic.TLineShape);
        }

        return (Rt_Schematic.TLineShape)GetDataObjectPropertyValue("StartLineShape");
    }

    private void SetStartLineShape(Rt_Schematic.TLineShape newValue)
    {
        SetDataObjectPropertyValue("StartLineShape", newValue);

        OnPropertyChanged(nameof(StartLineShape));
    }

    private Rt_Schematic.TLineShape GetEndLineShape()
    {
        if (DataObjectsInternal is null)
        {
            return default(Rt_Schematic.TLineShape);
        }

        return (Rt_Schematic.TLineShape)GetDataObjectPropertyValue("EndLineShape");
    }

    private void SetEndLineShape(Rt_Schematic.TLineShape newValue)
    {
        SetDataObjectPropertyValue("EndLineShape", newValue);

        OnPropertyChanged(nameof(EndLineShape));
    }

    private Rt_Schematic.TSize GetLineShapeSize()
    {
        if (DataObjectsInternal is null)
        {
            return default(Rt_Schematic.TSize);
        }

        // Same null-guarded read as the other getters, here for the shape size.
        return (Rt_Schematic.TSize)GetDataObjectPropertyValue("LineShapeSize");
    }

    private void SetLineShapeSize(Rt_Schematic.TSize newValue)
    {
        SetDataObjectPropertyValue("LineShapeSize", newValue);

        // Raised after the write, as in the other setters, so the notification follows the stored
        // value.
        OnPropertyChanged(nameof(LineShapeSize));
    }
}
