/*
 * Exposes a via-stitching primitive's settings as bindable properties for an interactive property
 * editor. Initialize must run before any property is used: it fetches the flood options object
 * from the parent primitive, caches it in the options field and takes the template via from it.
 * Net, offsets, stagger, grid, clearance and pullback all read and write that cached options
 * object, while IsConstrainArea and NeedRebuild go straight to the parent primitive. Every setter
 * passes its value through CallDomainSetter and then raises OnPropertyChanged with its property
 * name. Dispose releases the cached COM options reference before the base cleanup runs.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.NewWorkflow;
using Melnotro.Edp.Classes.Utils;
using Melnotro.Designer.InteractiveProperties.Contracts;
using RT_PCB;
using PCBInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public class PcbViaStitchingDataObject : PcbViaTemplateBasedDataObject, IPcbViaStitchingDataObject
{
    // Interfaces.
    private IPCB_ViaStitchFloodOptions2 options;

    protected override void Dispose(bool disposing)
    {
        // Releases the cached COM reference and clears the field so no later call on this object
        // reuses it.
        _ = ComObjectReleaser.ReleaseComObject(options);
        options = null;

        base.Dispose(disposing);
    }

    public override void Initialize()
    {
        base.Initialize();

        if (ParentObject != null)
        {
            options = ParentObject.GetState_Options() as IPCB_ViaStitchFloodOptions2;
            // The null-conditional call leaves TemplateVia null when options is null, and CanApply
            // then returns false.
            TemplateVia = options?.GetState_TemplateVia();
        }
    }

    /// <summary>
    /// With applyImmediately true, the area definition is bracketed by the primitive's import pre-
    /// and post-process calls. The post-process call runs only when DefineArea returns true, so a
    /// failed or cancelled definition returns false without it.
    /// </summary>
    public bool EditArea(bool applyImmediately = true)
    {
        if (applyImmediately)
            (ParentObject as IPCB_Primitive2).Import_FromUser_PreProcess();
        
        if (ParentObject.DefineArea())
        {
            if (applyImmediately)
                (ParentObject as IPCB_Primitive2).Import_FromUser_PostProcess();

            return true;
        }

        return false;
    }

    /// <summary>
    /// Opens the single-rule edit dialog for the given rule against the current board, passing a
    /// zero window handle.
    /// </summary>
    public void EditRule(IPCB_Rule rule)
    {
        (PcbIntf as IPCBServerModule).GetState_UIManager().RunEditSingleRuleWithDialog(
            IntPtr.Zero,
            rule,
            Board as IPCB_Board2,
            null);
    }

    /// <summary>
    /// No proxy is returned while placing; otherwise edits go through a proxy wrapping this object.
    /// </summary>
    public override IDataObject GetAccumulateChangesProxy(bool isPlacing) =>
        isPlacing ? null : new PcbViaStitchingDataObjectAccumulateChangesProxy(this);

    public override IPCB_Net Net
    {
        get => GetNet();
        set => SetNet(value);
    }

    /// <summary>
    /// Applying needs a template via and a grid step no smaller than the hole size. For example,
    /// grid 20 with hole size 24 returns false, while grid 24 with hole size 24 returns true.
    /// </summary>
    public bool CanApply()
    {
        if (TemplateVia == null)
            return false;

        return Grid >= HoleSize;
    }

    public override bool ShouldChangeDisplayModeWhenPlacing() => true;

    protected override string GetNetClassName() => ((IEdpDataObjectHelper)DataObjectHelper).PcbHelperService.GetClassNameForNet(Net, Board);

    private IPCB_Net GetNet() => options.GetState_Net();

    private void SetNet(IPCB_Net newValue)
    {
        CallDomainSetter
        (
            val => options.SetState_Net(val),
            newValue
        );
        OnPropertyChanged(nameof(Net));
    }

    public PcbViaStitchingDataObject()
    {
    }

    public PcbViaStitchingDataObject(IPCB_ViaStitchingSU2 parentObject, IDataObjectHelper DataObjectHelper) : base(parentObject, DataObjectHelper)
    {
    }

    /// <summary>
    /// Hides the base ParentObject with the stitching-specific type; the as-cast yields null for
    /// any other parent type.
    /// </summary>
    protected new IPCB_ViaStitchingSU2 ParentObject => base.ParentObject as IPCB_ViaStitchingSU2;

    public override int ObjectId => 1095;

    public int OffsetX
    {
        get => GetOffsetX();
        set => SetOffsetX(value);
    }

    public int OffsetY
    {
        get => GetOffsetY();
        set => SetOffsetY(value);
    }

    public bool Stagger
    {
        get => GetStagger();
        set => SetStagger(value);
    }

    /// <summary>
    /// Grid is stored in the options as the Step value, not under a property named Grid.
    /// </summary>
    public int Grid
    {
        get => GetGrid();
        set => SetGrid(value);
    }

    public int DefaultViaPadClearance
    {
        get => GetDefaultViaPadClearance();
        set => SetDefaultViaPadClearance(value);
    }

    public int Pullback
    {
        get => GetPullback();
        set => SetPullback(value);
    }

    public bool IsConstrainArea
    {
        get => GetIsConstrainArea();
        set => SetIsConstrainArea(value);
    }

    public bool NeedRebuild
    {
        get => GetNeedRebuild();
        set => SetNeedRebuild(value);
    }

    private int GetOffsetX() => options.GetState_OffsetX();

    private void SetOffsetX(int newValue)
    {
        CallDomainSetter
        (
            val => options.SetState_OffsetX(val),
            newValue
        );
        OnPropertyChanged(nameof(OffsetX));
    }


    private int GetOffsetY() => options.GetState_OffsetY();

    private void SetOffsetY(int newValue)
    {
        CallDomainSetter
        (
            val => options.SetState_OffsetY(val),
            newValue
        );
        OnPropertyChanged(nameof(OffsetY));
    }


    private bool GetStagger() => options.GetState_Stagger();

    private void SetStagger(bool newValue)
    {
        CallDomainSetter
        (
            val => options.SetState_Stagger(val),
            newValue
        );
        OnPropertyChanged(nameof(Stagger));
    }


    private int GetGrid() => options.GetState_Step();

    private void SetGrid(int newValue)
    {
        CallDomainSetter
        (
            val => options.SetState_Step(val),
            newValue
        );
        OnPropertyChanged(nameof(Grid));
    }


    private int GetDefaultViaPadClearance() => options.GetState_ViaPadClearance();

    private void SetDefaultViaPadClearance(int newValue)
    {
        CallDomainSetter
        (
            val => options.SetState_ViaPadClearance(val),
            newValue
        );
        OnPropertyChanged(nameof(DefaultViaPadClearance));
    }


    private int GetPullback() => options.GetState_Pullback();

    private void SetPullback(int newValue)
    {
        CallDomainSetter
        (
            val => options.SetState_Pullback(val),
            newValue
        );
        OnPropertyChanged(nameof(Pullback));
    }

    /// <summary>
    /// Unlike the other properties, the constrain-area and rebuild flags live on the parent
    /// primitive, so they stay available even when options is null.
    /// </summary>
    private bool GetIsConstrainArea() => ParentObject.GetState_IsConstrainArea();

    private void SetIsConstrainArea(bool newValue)
    {
        CallDomainSetter
        (
            val => ParentObject.SetState_IsConstrainArea(val),
            newValue
        );
        OnPropertyChanged(nameof(IsConstrainArea));
    }


    private bool GetNeedRebuild() => ParentObject.GetState_NeedRebuild();

    private void SetNeedRebuild(bool newValue)
    {
        CallDomainSetter
        (
            val => ParentObject.SetState_NeedRebuild(val),
            newValue
        );
        OnPropertyChanged(nameof(NeedRebuild));
    }
}
