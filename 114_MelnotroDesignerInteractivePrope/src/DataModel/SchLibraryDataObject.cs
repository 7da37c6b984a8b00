/*
 * Presents a schematic library document's AlwaysShowCD and ShowHiddenPins flags as properties. It
 * also hooks the base transaction steps so that component primitives move between the library and
 * the editor around each transaction.
 */
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;
using SCH;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;

public class SchLibraryDataObject : SchBaseDocumentDataObject
{
    protected override void DoBeginTransaction()
    {
        // The base begin step runs first, then primitives are brought back from the editor. When
        // OwnerSchLibrary is null the transfer is skipped.
        base.DoBeginTransaction();

        OwnerSchLibrary?.TransferComponentsPrimitivesBackFromEditor();
    }

    protected override void DoEndTransaction()
    {
        // On end the order is reversed: primitives are sent to the editor before the base end step
        // runs, so the two overrides nest around the base transaction.
        OwnerSchLibrary?.TransferComponentsPrimitivesToEditor();
        base.DoEndTransaction();
    }

    public SchLibraryDataObject() { }

    public SchLibraryDataObject(ISch_Lib parentObject, IDataObjectHelper DataObjectHelper)
        : base(parentObject, DataObjectHelper) { }

    protected new ISch_Lib ParentObject => base.ParentObject as ISch_Lib;

    public override int ObjectId => 33;

    public bool AlwaysShowCD
    {
        get => GetAlwaysShowCD();
        set => SetAlwaysShowCD(value);
    }

    public bool ShowHiddenPins
    {
        get => GetShowHiddenPins();
        set => SetShowHiddenPins(value);
    }

    #region private accessors

    private bool GetAlwaysShowCD() => ParentObject.GetState_AlwaysShowCD();

    private void SetAlwaysShowCD(bool newValue)
    {
        CallDomainSetter(val => ParentObject.SetState_AlwaysShowCD(val), newValue);
        OnPropertyChanged(nameof(AlwaysShowCD));
    }

    private bool GetShowHiddenPins() => ParentObject.GetState_ShowHiddenPins();

    private void SetShowHiddenPins(bool newValue)
    {
        CallDomainSetter(val => ParentObject.SetState_ShowHiddenPins(val), newValue);
        OnPropertyChanged(nameof(ShowHiddenPins));
    }

    #endregion
}
