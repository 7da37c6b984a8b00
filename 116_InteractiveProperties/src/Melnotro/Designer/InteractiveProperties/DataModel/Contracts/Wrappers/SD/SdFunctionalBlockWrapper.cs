/*
 * Every property reads the wrapped object as a functional block. When it is of some other kind,
 * getters give null and setters write nothing but still raise their change. Setters notify with
 * true as the second argument, while NotifyPropertiesChanged raises all three without it.
 */
using Melnotro.Designer.InteractiveProperties.DataModel;
using Rt_SystemDesign;

namespace Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;

/// <summary>
/// One functional block of a module in the panel's grid: designator, source and title, each
/// edit written to the block at once.
/// </summary>
public class SdFunctionalBlockWrapper : BaseExtrernalInterfaceWrapper, ISdFunctionalBlock
{
    public SdFunctionalBlockWrapper(object containedObject) : base(containedObject)
    {
    }

    /// <summary>
    /// Null when the wrapped object is not a functional block.
    /// </summary>
    protected IDrawingObjectFunctionalBlock? ParentObject => WrappedObject as IDrawingObjectFunctionalBlock;

    public string? Designator
    {
        get => ParentObject?.GetDesignator();
        set
        {
            ParentObject?.SetDesignator(value);
            NotifyPropertyChanged(nameof(Designator), true);
        }
    }

    public string? Source
    {
        get => ParentObject?.GetSource();
        set
        {
            ParentObject?.SetSource(value);
            NotifyPropertyChanged(nameof(Source), true);
        }
    }

    public string? Title
    {
        get => ParentObject?.GetTitle();
        set
        {
            ParentObject?.SetTitle(value);
            NotifyPropertyChanged(nameof(Title), true);
        }
    }

    public void NotifyPropertiesChanged()
    {
        NotifyPropertyChanged(nameof(Designator));
        NotifyPropertyChanged(nameof(Source));
        NotifyPropertyChanged(nameof(Title));
    }
}
