/*
 * Wraps a PCB reuse block primitive so the property framework can read and edit it through several
 * interfaces. Most properties forward to the block's own getter or setter on each access. The
 * state held here is a cached vault source name, the designator-visibility flag and a designator
 * reference. Location reads and writes reach the block through the base class's overridden hooks.
 * Vault identity is exposed both as a readable source name and as the GUIDs of the block's vault
 * item.
 */
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using RT_PCB;
using System;
using Utils = EDP.Utils;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public class PcbReuseBlockDataObject :
    PcbPrimitiveWithLocationDataObject,
    IPcbPrimitiveWithDesignatorLink,
    IPcbPrimitiveWithParameters,
    IPcbPrimitiveDataObject,
    IDataObject,
    IPcbPrimitiveWithDescription,
    IVaultSourceDataObject,
    IVaultItemRevision
{
    public static readonly Guid PcbReuseBlockTypeId = new Guid("8ceb9ba2-59ec-4850-82bd-497d8fa93d63");
    public static readonly string DisplayName = "Reuse Block";
    public static readonly string InternalName = "ReuseBlock";

    private string? source;
    private IPCB_Text? designator;

    public PcbReuseBlockDataObject()
    {
    }

    public PcbReuseBlockDataObject(IPCB_ReuseBlock parentObject, IPcbDataObjectHelper dataObjectHelper) : base(parentObject, dataObjectHelper)
    {
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    /// <summary>
    /// Narrows the base parent to the reuse-block interface, and the members below call through it
    /// on each access.
    /// </summary>
    protected IPCB_ReuseBlock ParentObject => base.ParentObject as IPCB_ReuseBlock;

    public override int ObjectId => 1118;

    public override Guid ObjectTypeId => PcbReuseBlockTypeId;

    public double Rotation {get => ParentObject.GetState_Rotation(); set => ParentObject.SetState_Rotation(value); }

    public string Description { get => ParentObject.GetDescription(); set => ParentObject.SetDescription(value); }

    public string ReuseBlockName => ParentObject.GetBlockName();

    public string ReuseBlockPCBLayout => ParentObject.GetPCBLayout();

    public string ReuseBlockRevisionID => ParentObject.GetDesignItemID();

    public string? SourceUniqueID => ParentObject.GetSourceUniqueID();

    /// <summary>
    /// Finds the installed vault that matches the block's PCB vault GUID and caches its HRID. If
    /// the vault manager, the PCB vault or the installed vault is null, the chain yields null. ??=
    /// does not store null, so the lookup runs again on the next read.
    /// </summary>
    public string? ReuseBlockSource => source ??= Utils.GetVaultManager()?.GetInstalledVaultByGUID(ParentObject.GetPCBVault()?.GetVaultGUID())?.GetHRID();

    string? IPcbPrimitiveWithDesignatorLink.DesignatorText { get => ParentObject.GetDesignator(); set => ParentObject.SetDesignator(value); }

    /// <summary>
    /// Held only on this object, so setting it does not reach the block.
    /// </summary>
    bool IPcbPrimitiveWithDesignatorLink.ShowDesignator { get; set; }

    bool IPcbPrimitiveWithDesignatorLink.DesignatorReadOnly => true;

    string? IVaultSourceDataObject.SourceLibraryName => ReuseBlockSource;

    bool IVaultSourceDataObject.VaultSourceReadOnly => true;

    string? IVaultSourceDataObject.DesignItemId { get => ParentObject.GetDesignItemID(); set => ParentObject.SetDesignItemID(value); }

    /// <summary>
    /// These three read the block's own vault entry through GetBlockVault, while ReuseBlockSource
    /// uses GetPCBVault.
    /// </summary>
    string IVaultItemRevision.VaultGUID => ParentObject.GetBlockVault().GetVaultGUID();

    string IVaultItemRevision.RevisionGUID => ParentObject.GetBlockVault().GetRevisionGUID();

    string IVaultItemRevision.ItemGUID => ParentObject.GetBlockVault().GetItemGUID();

    protected override int GetLocationX()
    {
        return ParentObject.GetState_XLocation();
    }

    protected override int GetLocationY()
    {
        return ParentObject.GetState_YLocation();
    }

    protected override void SetLocationX(int newValue)
    {
        ParentObject.SetState_XLocation(newValue);
    }

    protected override void SetLocationY(int newValue)
    {
        ParentObject.SetState_YLocation(newValue);
    }

    public IPCB_Primitive? GetParameterByName(string parameterName)
    {
        // Lower-cases the name so that "Designator" or "DESIGNATOR" also match, and any other name
        // returns null.
        if (parameterName.ToLower() == "designator")
        {
            return designator;
        }

        return null;
    }

    public bool IsValidObject()
    {
        return true;
    }

    public void UpdateToVaultItemRevision(UpdateItemRevisionData updateData)
    {

    }
    public void Dissolve()
    {
        ParentObject.Dissolve();
    }

    public bool IsDissolved => ParentObject.GetDissolved();
    public void UpdateToLatestRevision()
    {
        // A failed update is shown to the user as an error message and is not rethrown, so callers
        // see no exception.
        try
        {
            ParentObject.UpdateToLatest();
        }
        catch (Exception ex)
        {
            DXP.Utils.ShowError(ex.Message);
        }
    }
}
