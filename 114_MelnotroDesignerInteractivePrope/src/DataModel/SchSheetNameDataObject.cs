/*
 * Wraps a schematic sheet name as a property data object, exposing its container's designator, a
 * show/hide toggle and the graphical objects used for navigation. Getters read through the typed
 * ParentObject and yield null or false when it is absent, while the setter writes through
 * CallDomainSetter before raising a change notification.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using SCHInterfaces;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Helpers;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;

// ReSharper disable once InconsistentNaming
public class SchSheetNameDataObject : SchComplexTextDataObject, INavigableDataObject
{
    /// <summary>
    /// Hides the base ParentObject with a typed view; the as-cast gives null for any other parent
    /// type.
    /// </summary>
    protected ISch_SheetName ParentObject => base.ParentObject as ISch_SheetName;
    public override int ObjectId => 30;
    
    public string ParentDesignator
    {
        get
        {
            var description = ParentObject?.GetState_SchBasicContainer();
            return BasicContainerHelper.GetDesignator(description);
        }
    }

    /// <summary>A sheet name always belongs to a sheet symbol.</summary>
    public string ParentName => "Sheet Symbol";

    public bool ShowText
    {
        // Null-safe: a missing parent compares as null, so this reads false rather than throwing.
        get => ParentObject?.GetState_IsHidden() == false;
        set
        {
            // Inverts the value because the domain stores hidden, not shown: setting true writes
            // IsHidden false.
            CallDomainSetter(val => ParentObject.SetState_IsHidden(!val), value);
            OnPropertyChanged();
        }
    }

    public ISchDocument CurrentDocument
    {
        get { return Document as ISchDocument; }
    }

    public IGraphicalObject WrappedGraphicalObject
    {
        get { return ParentObject as IGraphicalObject; }
    }

    public IGraphicalObject WrappedContainerGraphicalObject
    {
        // Container from GetState_SchBasicContainer, exposed as a graphical object for navigation.
        get { return ParentObject?.GetState_SchBasicContainer() as IGraphicalObject; }
    }

    public SchSheetNameDataObject()
    {
    }

    public SchSheetNameDataObject(ISch_SheetName parentObject, IDataObjectHelper DataObjectHelper)
        : base(parentObject, DataObjectHelper)
    {
    }
}
