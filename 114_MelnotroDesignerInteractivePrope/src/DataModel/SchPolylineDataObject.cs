/*
 * Exposes the start shape, end shape and shape size of a schematic polyline's line ends as
 * bindable properties. Each getter reads the state straight from the wrapped polyline. Each setter
 * passes CallDomainSetter a lambda that writes that state, together with the new value, and then
 * raises a change notification under the public property's name. All accessors go through
 * ParentObject, so they expect the base parent to be an ISch_Polyline.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;

public class SchPolylineDataObject : SchBasicPolylineDataObject
{
    public SchPolylineDataObject()
    {
    }

    public SchPolylineDataObject(
        ISch_Polyline parentObject,
        IDataObjectHelper DataObjectHelper)
        : base(parentObject, DataObjectHelper)
    {
    }

    /// <summary>
    /// The 'as' cast yields null when the base parent is not an ISch_Polyline, and the getters here
    /// then throw a NullReferenceException.
    /// </summary>
    protected ISch_Polyline ParentObject => base.ParentObject as ISch_Polyline;

    public override int ObjectId => 18;

    public TLineShape StartLineShape
    {
        get => GetStartLineShape();
        set => SetStartLineShape(value);
    }

    public TLineShape EndLineShape
    {
        get => GetEndLineShape();
        set => SetEndLineShape(value);
    }

    public TSize LineShapeSize
    {
        get => GetLineShapeSize();
        set => SetLineShapeSize(value);
    }

    private TLineShape GetStartLineShape()
    {
        return ParentObject.GetState_StartLineShape();
    }

    private void SetStartLineShape(TLineShape newValue)
    {
        CallDomainSetter((TLineShape val) => { ParentObject.SetState_StartLineShape(val); }, newValue);
        OnPropertyChanged(nameof(StartLineShape));
    }

    private TLineShape GetEndLineShape()
    {
        return ParentObject.GetState_EndLineShape();
    }

    private void SetEndLineShape(TLineShape newValue)
    {
        CallDomainSetter((TLineShape val) => { ParentObject.SetState_EndLineShape(val); }, newValue);
        OnPropertyChanged(nameof(EndLineShape));
    }

    private TSize GetLineShapeSize()
    {
        return ParentObject.GetState_LineShapeSize();
    }

    private void SetLineShapeSize(TSize newValue)
    {
        CallDomainSetter((TSize val) => { ParentObject.SetState_LineShapeSize(val); }, newValue);
        OnPropertyChanged(nameof(LineShapeSize));
    }
}
