/*
 * Adapts a center PCB dimension and adds two editable values, Rotation and Size, each read
 * straight from the PCB object. Writes go through CallDomainSetter and then raise a property
 * change for that name.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public class PcbCenterDimensionDataObject : PcbDimensionDataObject, IPcbPrimitiveWithRotation
{
    public PcbCenterDimensionDataObject() { }
    public PcbCenterDimensionDataObject(IPCB_CenterDimension parentObject, IDataObjectHelper DataObjectHelper)
        : base(parentObject, DataObjectHelper) 
    { }

    /// <summary>
    /// The `as` cast gives null when the wrapped object is not a center dimension.
    /// </summary>
    protected new IPCB_CenterDimension ParentObject => base.ParentObject as IPCB_CenterDimension;

    public override int ObjectId
    {
        get { return 3017; }
    }

    public double Rotation { get => GetRotation(); set => SetRotation(value); }
    /// <summary>
    /// Size is an integer passed to the object's size state without scaling or checks.
    /// </summary>
    public int Size { get => GetSize(); set => SetSize(value); }

    private double GetRotation()
    {
        return ParentObject.GetState_Angle();
    }

    private void SetRotation(double newValue)
    {
        CallDomainSetter(val => { ParentObject.SetState_Angle(val); }, newValue);

        OnPropertyChanged(nameof(Rotation));
    }

    private int GetSize()
    {
        return ParentObject.GetState_Size();
    }

    private void SetSize(int newValue)
    {
        CallDomainSetter(val => { ParentObject.SetState_Size(val); }, newValue);

        // Notifies under the name Size only; Rotation listeners are not affected.
        OnPropertyChanged(nameof(Size));
    }
}
