/*
 * Wraps a schematic junction so its Size can be read and set as a property. Writes go to the
 * ISch_Junction through CallDomainSetter, followed by a change report for Size.
 */
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;

public class SchJunctionDataObject : SchGraphicalObjectDataObject
{
    public SchJunctionDataObject() { }

    public SchJunctionDataObject(ISch_Junction parentObject, IDataObjectHelper DataObjectHelper)
        : base(parentObject, DataObjectHelper) { }

    /// <summary>
    /// The typed cast yields null when the wrapped object is not an ISch_Junction.
    /// </summary>
    protected new ISch_Junction ParentObject => base.ParentObject as ISch_Junction;

    public override int ObjectId => 16;

    public TSize Size
    {
        get => GetSize();
        set => SetSize(value);
    }

    #region private accessors

    private TSize GetSize() => ParentObject.GetState_Size();

    private void SetSize(TSize newValue)
    {
        CallDomainSetter(val => ParentObject.SetState_Size(val), newValue);
        OnPropertyChanged(nameof(Size));
    }

    #endregion
}
