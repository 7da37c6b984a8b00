/*
 * Wraps a harness component part for property display and tracks its vault state. Each ReloadData
 * cancels the previous lookup, starts LoadDataAsync with a fresh token, and raises change
 * notifications for the part, its managed flag and its name. LoadDataAsync sorts the part into the
 * unavailable, unmanaged or managed case. For managed parts it awaits the vault for the item
 * revision, lifecycle state and revision status, then notifies the status properties on every
 * exit. Footprints are rebuilt on each read from the part's PCB library models into one shared
 * collection. UpdateToVaultItemRevision moves the part and its sibling sub-parts to the latest
 * vault revision and reloads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Media;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Edp.Classes.Vault;
using Melnotro.Edp.Interfaces;
using Melnotro.Edp.UI.Wrappers.SCH;
using Rt_EDMS;
using Rt_Schematic;
using Melnotro.Edp.Classes.Utils;
using ModelType = RT_Workspace.ModelType;
using ObjectId = Rt_Schematic.TObjectId;

namespace InteractiveProperties.Providers.Harness.DataModel.Wrappers
{
    /// <summary>
    /// Wrapper of harness cavity (harness component).
    /// </summary>
    public class SchHarnessAssociatedPartWrapper : BaseWrapper, INotifyObject, ISchComponentData, IEquatable<SchHarnessAssociatedPartWrapper>
    {
        /// <summary>
        /// Shown as the revision status description when a managed part lacks a vault or revision
        /// GUID, or when the vault lookup throws.
        /// </summary>
        public const string UnavailableState = "Unavailable";

        /// <summary>
        /// One collection instance reused across reads of Footprints; GetFootprints edits it in
        /// place rather than replacing it, so every read returns the same object.
        /// </summary>
        private readonly SchFootprintWrapperCollection footprints;
        
        /// <summary>
        /// Service used to retrieve the vault item revision status.
        /// </summary>
        private VaultItemService VaultItemService { get; } = new VaultItemService();

        /// <summary>
        /// The wrapped component may be null, in which case PartName reads empty, IsManaged reads
        /// false, and the load marks the wrapper unavailable with an empty description.
        /// </summary>
        private ISch_HarnessComponent part;

        /// <summary>
        /// Cancels the lookup started by the previous ReloadData call.
        /// </summary>
        private CancellationTokenSource loadCancellation;

        /// <summary>
        /// Wrapper for harness cavity.
        /// </summary>
        /// <param name="part">Harness cavity.</param>
        /// <param name="isEmptyInfoItem">The flag to indicate the empty wrapper.</param>
        public SchHarnessAssociatedPartWrapper(ISch_HarnessComponent part, bool isEmptyInfoItem = false) : base(part)
        {
            IsEmptyInfoItem = isEmptyInfoItem;
            this.part = part;
            // Starts without entries of its own; it is filled the first time Footprints is read.
            footprints = new SchFootprintWrapperCollection(null);
            // Because ReloadData is virtual, a derived override such as the cavity wrapper's runs
            // here, before the derived constructor body has set its own fields.
            ReloadData();
        }

        public bool Equals(SchHarnessAssociatedPartWrapper other)
        {
            // Wrappers are equal when their parts report the same unique id string; two wrappers
            // with null parts also compare equal, since both sides are null.
            return string.Equals(part?.GetState_UniqueId(), other?.part?.GetState_UniqueId());
        }

        public override string ToString()
        {
            return PartName ?? "";
        }
        
        protected virtual void ReloadData()
        {
            // Cancelling the earlier token makes a still-pending LoadDataAsync skip writing its
            // results once its await returns, so an older, slower lookup cannot overwrite the
            // state of a part assigned later.
            loadCancellation?.Cancel();
            loadCancellation = new CancellationTokenSource();
            // LoadDataAsync runs synchronously up to its first await, so the unavailable and
            // unmanaged cases are already stored before the notifications below; the managed case
            // may finish later and notifies on its own.
            LoadDataAsync(loadCancellation.Token);
            NotifyPropertyChanged(nameof(Part), true);
            NotifyPropertyChanged(nameof(IsManaged), true);
            NotifyPropertyChanged(nameof(PartName), true);
        }

        /// <summary>
        /// Gets the name of part.
        /// </summary>
        public string PartName => part?.GetState_SchComment()?.GetState_Text() ?? string.Empty;

        /// <summary>
        /// Flag to indicate the empty wrapper.
        /// </summary>
        public bool IsEmptyInfoItem { get; }

        public ISch_HarnessComponent Part
        {
            get => part;
            set
            {
                // Skipping the same reference avoids restarting the vault lookup and re-raising
                // notifications when the part is assigned again.
                if (part == value)
                {
                    return;
                }

                part = value;
                // WrappedObject is kept in step with the field so the base wrapper refers to the
                // new component too.
                WrappedObject = value;
                ReloadData();
            }
        }

        /// <summary>
        /// Managed means the part carries a non-empty item GUID; a null part counts as unmanaged.
        /// </summary>
        public bool IsManaged => !string.IsNullOrEmpty(part?.GetState_ItemGUID());
        public bool IsUnavailable { get; set; }
        public string LifecycleState { get; private set; }
        public string RevisionStatusDescription { get; private set; }
        public VaultItemRevisionStatus RevisionStatus { get; private set; }
        public System.Windows.Media.Color LifecycleColor { get; private set; }
        /// <summary>
        /// Unlike PartName, these pass-throughs read Part without a null check, so they need a
        /// non-null part.
        /// </summary>
        public string LibraryIdentifier => Part.GetState_LibraryIdentifier();
        public string LibraryPath => Part.GetState_LibraryPath();
        public string SourceLibraryName => Part.GetState_SourceLibraryName();
        public string DesignItemId => Part.GetState_DesignItemId();
        public string DatabaseTableName => Part.GetState_DatabaseTableName();
        public string VaultGUID => Part.GetState_VaultGUID();
        public string RevisionGUID => Part.GetState_RevisionGUID();
        
        /// <summary>
        /// Gets or sets the <see cref="SchFootprintWrapperCollection"/> collection which contains <see cref="ISchFootprint"/>.
        /// </summary>
        public SchFootprintWrapperCollection Footprints => GetFootprints();
        
        /// <summary>
        /// Synchronises the shared collection with the part's first-level model children whose
        /// model type is PCBLIB. Existing wrappers are kept, new ones inserted and vanished ones
        /// removed. Membership relies on SchFootprintWrapper equality, because fresh wrappers are
        /// built on every pass.
        /// </summary>
        private SchFootprintWrapperCollection GetFootprints()
        {
            var loadedFootprints = new HashSet<SchFootprintWrapper>();

            var iter = Part.SchIterator_Create();
            try
            {
                // Filtering to model-identifier objects at the first level limits the walk to the
                // part's own implementation entries.
                var objSet = new TObjectSet(ObjectId.eModelIdentifier);
                iter.AddFilter_ObjectSet(ref objSet);

                iter.SetState_IterationDepth(TIterationDepth.eIterateFirstLevel);
                var footprint = iter.FirstSchObject() as ISch_Implementation;
                var index = 0;
                while (footprint != null)
                {
                    // The model type is matched against the PCBLIB name ignoring case; a null
                    // model type yields null, which fails the == true test.
                    if (footprint.GetState_ModelType()?.Equals(ModelType.PCBLIB.ToString(), StringComparison.OrdinalIgnoreCase) == true)
                    {
                        var wrapper = WrapSchFootprint(footprint);
                        if (!this.footprints.Contains(wrapper))
                        {
                            loadedFootprints.Add(wrapper);
                            // New wrappers are inserted at an advancing index from the front, so
                            // they land ahead of existing entries, in iteration order. Example:
                            // with [A] and iteration B, A, C, B goes to 0 giving [B, A], A is
                            // kept, and C goes to 1 giving [B, C, A].
                            this.footprints.Insert(index, wrapper);
                            ++index;
                        }
                        else
                        {
                            // Footprints already present are still recorded so the removal pass
                            // below keeps them.
                            loadedFootprints.Add(wrapper);
                        }
                    }

                    footprint = iter.NextSchObject() as ISch_Implementation;
                }
            }
            finally
            {
                // The iterator is destroyed even when iteration throws.
                Part.SchIterator_Destroy(ref iter);
            }

            // ToList copies the difference first, so removing entries does not change the
            // collection while Except is still enumerating it.
            foreach (var footprint in this.footprints.Except(loadedFootprints).ToList())
            {
                this.footprints.Remove(footprint);
            }

            return this.footprints;
        }

        private SchFootprintWrapper WrapSchFootprint(ISch_Implementation footprint)
        {
            return new SchFootprintWrapper(footprint, null);
        }

        public bool UpdateToVaultItemRevision()
        {
            // Returns true only when a newer revision was applied; the Part notification adds to
            // the ones ReloadData already raised.
            if (UpdateToLatestRevision())
            {
                NotifyPropertyChanged(nameof(Part), true);

                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Runs as async void, so callers cannot await it. Results reach the UI only through the
        /// notifications raised in the finally block, which fire on every exit path, including
        /// cancellation.
        /// </summary>
        private async void LoadDataAsync(CancellationToken cancellationToken = default)
        {
            // The GUID reads below use the part present when the load started, even if Part is
            // reassigned while this call awaits.
            var part = this.part;
            IsUnavailable = false;

            try
            {
                // && binds tighter than ||, so this branch fires for a null part, or for a managed
                // part missing its vault or revision GUID; an unmanaged part falls through to the
                // next branch.
                if (part == null || (string.IsNullOrEmpty(part.GetState_VaultGUID()) || string.IsNullOrEmpty(part.GetState_RevisionGUID())) && IsManaged)
                {
                    IsUnavailable = true;
                    RevisionStatusDescription = part == null ? string.Empty : UnavailableState;
                    RevisionStatus = VaultItemRevisionStatus.UpToDate;
                    LifecycleState = string.Empty;
                    LifecycleColor = System.Windows.Media.Colors.Black;

                    return;
                }

                //Managed is meant for unmanaged link items, thus we need to null the relevant fields here
                if (!IsManaged)
                {
                    // Unmanaged parts are shown as available, with the "[Not Managed]" label and
                    // no revision status text.
                    IsUnavailable = false;
                    RevisionStatusDescription = string.Empty;
                    RevisionStatus = VaultItemRevisionStatus.UpToDate;
                    LifecycleState = "[Not Managed]";
                    LifecycleColor = System.Windows.Media.Colors.Black;
                    return;
                }

                try
                {
                    // If the vault or the item revision is not found, only IsUnavailable is
                    // written, so the other status properties keep the values an earlier load
                    // left.
                    var vault = VaultItemService.GetVaultByGuid(part?.GetState_VaultGUID());
                    if (vault != null)
                    {
                        var itemRevision = await VaultItemService.GetItemRevisionByGuidAsync(part?.GetState_VaultGUID(), part?.GetState_RevisionGUID());
                        if (itemRevision != null)
                        {
                            // Cancellation is checked after each awaited fetch before results
                            // are written.
                            if (cancellationToken.IsCancellationRequested)
                            {
                                return;
                            }

                            // Lifecycle state and color are filled only when the server manager
                            // reports the lifecycle feature as allowed; otherwise only the
                            // revision status is refreshed.
                            if (EDP.Utils.GetDXPServerManager()?.GetUserInfo()?.FeatureAllowed("Melnotro_AFS_Lifecycle") == true)
                            {
                                // An inactive revision is reported as a red "Deleted" state, and
                                // the load ends without fetching its status.
                                if (!itemRevision.GetIsActive())
                                {
                                    IsUnavailable = true;
                                    RevisionStatus = VaultItemRevisionStatus.UpToDate;
                                    RevisionStatusDescription = string.Empty;
                                    LifecycleState = "Deleted";
                                    LifecycleColor = System.Windows.Media.Colors.Red;
                                    return;
                                }

                                var lifeCycleState = vault.LifeCycleStateByGUID(itemRevision.GetLifeCycleStateGUID());
                                if (lifeCycleState != null)
                                {
                                    // The lifecycle text color is parsed as hexadecimal; a string
                                    // that is not hex throws and lands in the catch below, marking
                                    // the part unavailable.
                                    LifecycleColor = PcbColorToColor(int.Parse(lifeCycleState.GetTextColor(), System.Globalization.NumberStyles.HexNumber));
                                    LifecycleState = lifeCycleState.GetHRID();
                                }
                            }

                            var status = await VaultItemService.GetItemRevisionStatusAsync(part?.GetState_VaultGUID(), itemRevision);
                            if (cancellationToken.IsCancellationRequested)
                            {
                                return;
                            }

                            RevisionStatus = status;
                            RevisionStatusDescription = VaultItemRevisionStatusUtils.RevisionStatusToString(RevisionStatus);
                        }
                    }
                }
                catch
                {
                    // A failure after cancellation leaves the state for the newer load to set;
                    // otherwise any exception from the vault calls shows as the unavailable state.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    IsUnavailable = true;
                    RevisionStatusDescription = UnavailableState;
                    RevisionStatus = VaultItemRevisionStatus.UpToDate;
                    LifecycleState = string.Empty;
                    LifecycleColor = System.Windows.Media.Colors.Black;
                }
            }
            finally
            {
                NotifyPropertiesChanged();
            }
        }
        
        /// <summary>
        /// Applies the latest vault revision only when the part has a revision GUID, its vault
        /// resolves, and the latest revision's GUID differs from the current one. The update sits
        /// between the import pre- and post-process calls and is followed by a reload to refresh
        /// the vault state.
        /// </summary>
        private bool UpdateToLatestRevision()
        {
            if (part == null)
            {
                return false;
            }

            var vaultItemService = new VaultItemService();
            if (part.GetState_RevisionGUID() != null && VaultUtils.TryGetVaultByGuid(part.GetState_VaultGUID(), out var vault, out var vaultName))
            {
                var revision = vaultItemService.GetLatestRevisionByItemGuid(part.GetState_VaultGUID(), part.GetState_ItemGUID());
                if (revision != null && !string.Equals(part.GetState_RevisionGUID(), revision.GetGUID()))
                {
                    part.PreProcess_Import_FromUser();

                    UpdateToRevision(new Melnotro.Designer.InteractiveProperties.Common.Contracts.UpdateItemRevisionData
                    {
                        VaultGuid = part.GetState_VaultGUID(),
                        VaultHrid = vault.GetHRID(),
                        ItemGuid = part.GetState_ItemGUID(),
                        RevisionGuid = revision.GetGUID(),
                        RevisionHrid = revision.GetHRID(),
                    });
                    
                    (part as Melnotro.Edp.Interfaces.SchematicInterfaces.ISchematicComponent)?.PostProcess_Import_FromUser(false, true);
                    
                    ReloadData();

                    return true;
                }
            }

            return false;
        }

        private void UpdateToRevision(Melnotro.Designer.InteractiveProperties.Common.Contracts.UpdateItemRevisionData updateData)
        {
            var schDataModelUtils = SchHelper.GetSchDataModelUtils();
            var subPartsInfo = schDataModelUtils?.GetComponentSubPartsInfo(part);

            // When the component is split into more than one sub-part, this part's handle is
            // removed from the sub-part info so the helper updates only the siblings; the part
            // itself is updated by the call below. Example: with three handles, two siblings go
            // through UpdateComponentSubPartsToGivenRevision and this part through VaultUtils.
            if (subPartsInfo != null && subPartsInfo.GetState_SubPartsHandlesCount() > 1)
            {
                subPartsInfo.RemoveSubPartHandle(part.GetState_Handle());
                schDataModelUtils.UpdateComponentSubPartsToGivenRevision(subPartsInfo, updateData.VaultGuid, updateData.ItemGuid, updateData.RevisionGuid,
                    updateData.RevisionHrid, updateData.VaultHrid);
            }

            VaultUtils.UpdateToVaultItemRevision(part, updateData.VaultGuid, updateData.ItemGuid, updateData.RevisionGuid,
                updateData.RevisionHrid, updateData.VaultHrid);
        }

        /// <summary>
        /// Raises the four status notifications; LoadDataAsync calls this after every load.
        /// </summary>
        public void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged(nameof(IsUnavailable), true);
            NotifyPropertyChanged(nameof(LifecycleState), true);
            NotifyPropertyChanged(nameof(RevisionStatusDescription), true);
            NotifyPropertyChanged(nameof(LifecycleColor), true);
        }
        
        /// <summary>
        /// The red and blue channels are swapped when building the WPF color, so the lowest byte of
        /// the value becomes red. Example: 0x0000FF gives cl.B of 255, which becomes
        /// Color.FromRgb(255, 0, 0).
        /// </summary>
        private System.Windows.Media.Color PcbColorToColor(int pcbColor)
        {
            var cl = System.Drawing.Color.FromArgb(pcbColor);
            byte b = cl.B;
            byte r = cl.R;
            byte g = cl.G;
            return System.Windows.Media.Color.FromRgb(b, g, r);
        }
    }
}
