/*
 * Presents one PCB primitive to a properties panel as bindable values. Getters read the wrapped
 * primitive's state, and setters write back through CallDomainSetter and then raise
 * OnPropertyChanged. Edits run through InvokeDomainMethod are bracketed by BeginModify/EndModify
 * and the import pre/post steps, unless the panel is creating or inserting or modification is
 * suspended. Net, differential-pair and pin-pair class names are fetched together once by
 * ComputePrimitiveClasses and cached until InvalidateLoadedClasses clears the loaded flag. Absent
 * data comes back as the text "N/A" or as long.MaxValue or NaN, and coordinates are shifted by the
 * board origin between panel and stored values.
 */
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using Melnotro.Edp.Classes;
using Melnotro.Edp.Classes.Utils;
using Basic;
using PCB;
using PCBInterfaces;
using RT_PCB;
using xPCBTypes;
using Type = System.Type;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

/// <summary>
/// Abstract base for primitive data objects: subclasses override the virtual getters to change how
/// names, lengths, electrical values and mask settings are reported.
/// </summary>
public abstract class PcbPrimitiveDataObject : BasePcbDataObject, IWrapperCoordinateTranslator, INetItemDataObject, IPcbPrimitiveDataObject,
    IDataObject, IPrimitiveSolderMaskDataObject, IMeasurementSystemProvider, ILayerLocatedDataObject, INetInformationDataObject
{
    /// <summary>
    /// While true, BeginModify and EndModify do nothing and InvokeDomainMethod runs actions
    /// directly without a modify bracket.
    /// </summary>
    private bool isModifySuspended;
    /// <summary>
    /// Cached first class names filled by UpdatePrimitivesClassesResults; they stay null until
    /// ComputePrimitiveClasses has run, and hold "N/A" when no class of that kind was found.
    /// </summary>
    private string firstDiffPairClassName;
    private string firstNetClassName;
    private string firstSignalClassName;
    /// <summary>
    /// Pin-pair manager taken from the board in Initialize; while it is null, Signal returns null.
    /// </summary>
    private IPCB_PinPairsManager manager;
    /// <summary>
    /// Falls back to an empty string when the primitive, its component, the name or its text is
    /// null.
    /// </summary>
    public string ParentDesignator => ParentObject?.GetState_Component()?.GetState_Name()?.GetState_Text() ?? string.Empty;

    public IPCB_Primitive WrappedPcbObject => ParentObject;
    public IPCB_Board2 CurrentBoard => Board as IPCB_Board2;
    /// <summary>
    /// Null when the primitive does not implement IPCB_Primitive2.
    /// </summary>
    public IPCB_SharedUnion SharedGroup => (ParentObject as IPCB_Primitive2)?.GetState_SharedUnion();

    public PcbPrimitiveDataObject()
    {
    }

    public PcbPrimitiveDataObject(IPCB_Primitive parentObject, IDataObjectHelper DataObjectHelper)
        : base(parentObject, DataObjectHelper)
    {
    }

    /// <summary>
    /// Predicate that keeps only templates whose object ID marks them as pads.
    /// </summary>
    public static bool PadTemplateFilter(IPCB_PadViaTemplate template)
    {
        return template.GetState_ObjectID() == TObjectId.ePadObject;
    }

    /// <summary>
    /// Predicate that keeps only templates whose object ID marks them as vias.
    /// </summary>
    public static bool ViaTemplateFilter(IPCB_PadViaTemplate template)
    {
        return template.GetState_ObjectID() == TObjectId.eViaObject;
    }

    /// <summary>
    /// Begins a group operation in the new PCB interface. Start process of updating features. Must be paired with BasicEndGroupUpdate.
    /// </summary>
    public static void BasicBeginGroupUpdate()
    {
        PcbIntf.PreProcess_Clustered();
    }

    /// <summary>
    /// Ends a group operation in the new PCB interface. Completes update of features. Must be paired with BasicBeginGroupUpdate.
    /// </summary>
    public static void BasicEndGroupUpdate()
    {
        PcbIntf.PostProcess_Clustered();
    }

    /// <inheritdoc />
    public override void Initialize()
    {
        base.Initialize();
        // Read after base initialization; if Board is null the manager stays null and no signal
        // can be resolved.
        manager = Board?.GetState_PinPairsManager();
    }

    public void InvalidateLoadedClasses()
    {
        // Only the flag is cleared: the cached names and lists stay in place until the next
        // ComputePrimitiveClasses call replaces them.
        IsClassesListLoaded = false;
    }

    public void ComputePrimitiveClasses()
    {
        // Repeated calls return at once, so the helper service is queried at most once per load.
        if (IsClassesListLoaded)
        {
            return;
        }

        try
        {
            // Fill dictionary of primitives for calculate class
            var primitivesToGetClasses = new Dictionary<TClassMemberKind, IPCB_Primitive>();
            // Only kinds whose object is non-null get an entry, so a primitive with no net sends
            // an empty request.
            FillPrimitivesToGetClasses(primitivesToGetClasses);

            // Get class names
            var classNamesResults = ((IEdpDataObjectHelper)DataObjectHelper).PcbHelperService.GetClassNamesForPrimitives(Board, primitivesToGetClasses, false);

            // Update global variables for retrieving classes
            UpdatePrimitivesClassesResults(classNamesResults);
        }
        finally
        {
            // Set in finally so a failing lookup is not retried on every call; the exception still
            // propagates and the cached fields keep their earlier values.
            IsClassesListLoaded = true;
        }
    }

    /// <summary>
    /// For each kind, the first name is cached and the whole list stored. Example: net classes
    /// ["A", "B"] give firstNetClassName "A" and NetClasses ["A", "B"]. A missing or empty list
    /// sets "N/A" and leaves the stored list unchanged.
    /// </summary>
    private void UpdatePrimitivesClassesResults(Dictionary<TClassMemberKind, List<string>> classNamesResults)
    {
        if (classNamesResults.TryGetValue(TClassMemberKind.eClassMemberKind_Net, out var netsClasses) && netsClasses.Count > 0)
        {
            firstNetClassName = netsClasses[0];
            NetClasses = netsClasses;
        }
        else
        {
            firstNetClassName = "N/A";
        }

        if (classNamesResults.TryGetValue(TClassMemberKind.eClassMemberKind_DifferentialPair, out var diffPairsClasses) && diffPairsClasses.Count > 0)
        {
            firstDiffPairClassName = diffPairsClasses[0];
            DiffPairClasses = diffPairsClasses;
        }
        else
        {
            firstDiffPairClassName = "N/A";
        }

        if (classNamesResults.TryGetValue(TClassMemberKind.eClassMemberKind_PinPair, out var signalClasses) && signalClasses.Count > 0)
        {
            firstSignalClassName = signalClasses[0];
            SignalClasses = signalClasses;
        }
        else
        {
            firstSignalClassName = "N/A";
        }
    }

    /// <summary>
    /// Each kind is added at most once to a fresh dictionary, so Add cannot meet a duplicate key;
    /// the pin pair is converted with CastToPrimitive, while the others are cast directly.
    /// </summary>
    private void FillPrimitivesToGetClasses(Dictionary<TClassMemberKind, IPCB_Primitive> primitivesToGetClasses)
    {
        if (Net != null)
        {
            primitivesToGetClasses.Add(TClassMemberKind.eClassMemberKind_Net, (IPCB_Primitive)Net);
        }

        if (DiffPair != null)
        {
            primitivesToGetClasses.Add(TClassMemberKind.eClassMemberKind_DifferentialPair, (IPCB_Primitive)DiffPair);
        }

        if (Signal != null)
        {
            primitivesToGetClasses.Add(TClassMemberKind.eClassMemberKind_PinPair, Signal.CastToPrimitive());
        }
    }

    public override void InvokeDomainMethod(Action method)
    {
        // Uses the wrapped primitive as the object to bracket.
        InvokeDomainMethod(method, ParentObject);
    }

    public override void BeginSuspendModify()
    {
        isModifySuspended = true;
    }

    public override void EndSuspendModify()
    {
        isModifySuspended = false;
    }

    public bool IsModifySuspended => isModifySuspended;

    /// <summary>
    /// Null primitive: the action is skipped silently. Otherwise the action runs inside
    /// BeginModify, import preprocessing, a redraw request and import postprocessing. The nested
    /// finally blocks make postprocessing and EndModify run even when the action throws.
    /// </summary>
    protected void InvokeDomainMethod(Action method, IPCB_Primitive primitive)
    {
        if (primitive == null)
        {
            return;
        }

        // In creation or insertion mode, or while suspended, there is no modify bracket, no redraw
        // and no import processing.
        if (DisplayMode is PropertiesPanelDisplayMode.Creation or PropertiesPanelDisplayMode.Insertion || isModifySuspended)
        {
            method();
            return;
        }

        // An extra runtime-callable-wrapper reference is taken here and released by the using
        // declaration when the method exits.
        var objRef = ComObjectReleaser.AddRcwRef(primitive);
        using var releaser = new ComObjectReleaser(objRef);
        objRef.BeginModify();
        try
        {
            (objRef as IPCB_Primitive2)?.Import_FromUser_PreProcess();
            try
            {
                method();
            }
            finally
            {
                // Primitive defaults are not invalidated in the view; every other primitive is
                // redrawn after the action.
                if (!IsPrimitiveDefaults)
                {
                    Board?.ViewManager_GraphicallyInvalidatePrimitive(objRef);
                }

                (objRef as IPCB_Primitive2)?.Import_FromUser_PostProcess();
            }
        }
        finally
        {
            objRef.EndModify();
        }
    }

    /// <inheritdoc />
    public override void BeginModify()
    {
        // Calls made while suspended are dropped, not queued, so EndSuspendModify does not replay
        // them.
        if (isModifySuspended)
        {
            return;
        }

        ParentObject?.BeginModify();
    }

    /// <inheritdoc />
    public override void EndModify()
    {
        if (isModifySuspended)
        {
            return;
        }

        ParentObject?.EndModify();
    }

    /// <inheritdoc />
    public override void CancelModify()
    {
        // Unlike BeginModify and EndModify, this is not gated by the suspension flag.
        ParentObject.CancelModify();
    }

    /// <inheritdoc />
    public override void BeginGroupUpdate()
    {
        BasicBeginGroupUpdate();
    }

    /// <inheritdoc />
    public override void EndGroupUpdate()
    {
        BasicEndGroupUpdate();
    }

    /// <summary>
    /// Depends only on whether a PCB library is currently open, not on this primitive.
    /// </summary>
    public bool IsInPcbLibrary => PcbIntf.GetCurrentPCBLibrary() != null;

    public virtual bool Locked
    {
        // Locked is the inverse of the primitive's Moveable state.
        get => GetLocked();
        set => SetLocked(value);
    }

    public virtual IPCB_Net Net
    {
        get => GetNet();
        set => SetNet(value);
    }

    private IPCB_Net GetNet()
    {
        return ParentObject.GetState_Net();
    }

    private void SetNet(IPCB_Net newValue)
    {
        CallDomainSetter<IPCB_Net>(val => ParentObject.SetState_Net(val), newValue);
        OnPropertyChanged(nameof(Net));
    }

    public string NetName => GetNetName();
    /// <summary>
    /// The availability flags compare against the "N/A" text that the name getters return for
    /// missing data.
    /// </summary>
    public bool IsNetAvailable => !string.Equals(NetName, "N/A");
    /// <summary>
    /// Returns the cached class name, so its value depends on ComputePrimitiveClasses having run.
    /// </summary>
    public string NetClassName => GetNetClassName();
    public bool IsNetClassAvailable => !string.Equals(NetClassName, "N/A");
    /// <summary>
    /// long.MaxValue means no length is available; see GetNetLength.
    /// </summary>
    public long NetLength => GetNetLength();
    public double Delay => GetNetDelay();
    public double Current => GetCurrent();
    public double Resistance => GetResistance();
    public bool IsClassesListLoaded { get; private set; }
    public List<string> NetClasses { get; private set; }

    public IPCB_DifferentialPair DiffPair
    {
        get
        {
            // A pair is looked up only when the net reports membership; a net that is not
            // IPCB_Net2 also yields null.
            if (Net == null || !Net.GetState_InDifferentialPair())
            {
                return null;
            }

            return (Net as IPCB_Net2)?.GetPCBDifferentialPair();
        }
    }

    public string DiffPairName => GetDiffPairName();
    public virtual string DiffPairClassName => GetDiffPairClassName();
    public bool IsDiffPairAvailable => !string.Equals(DiffPairName, "N/A");
    public List<string> DiffPairClasses { get; set; }

    public IPCB_PinPair Signal
    {
        get
        {
            // Needs both a net and a primitive before asking the pin-pair manager.
            if (Net == null || ParentObject == null)
            {
                return null;
            }

            return manager?.GetPinPairOf(ParentObject);
        }
    }

    public string SignalName => GetSignalName();
    public List<string> SignalClasses { get; set; }
    public string SignalClassName => GetSignalClassName();
    public bool IsSignalAvailable => !string.Equals(SignalName, "N/A");

    public TMaskExpansionMode SolderMaskExpansionMode
    {
        get => GetSolderMaskExpansionMode();
        set => SetSolderMaskExpansionMode(value);
    }

    public bool SolderMaskExpansionEnabled
    {
        get => GetSolderMaskExpansionEnabled();
        set => SetSolderMaskExpansionEnabled(value);
    }

    /// <summary>
    /// Null for primitives that do not implement IPCB_Primitive2.
    /// </summary>
    private IPCB_Primitive2 Primitive2 => ParentObject as IPCB_Primitive2;

    public bool UsePercentPasteMaskExpansion
    {
        get => Primitive2?.GetState_PasteMaskUsePercent() ?? false;
        set
        {
            // Without IPCB_Primitive2 the write is ignored and no change is announced.
            if (Primitive2 == null)
            {
                return;
            }

            CallDomainSetter<bool>(val => Primitive2.SetState_PasteMaskUsePercent(val), value);
            OnPropertyChanged(nameof(UsePercentPasteMaskExpansion));
        }
    }

    public double PasteMaskExpansionPercent
    {
        get => Primitive2?.GetState_PasteMaskPercent() ?? 0;
        set
        {
            if (Primitive2 == null)
            {
                return;
            }

            CallDomainSetter<double>(val => Primitive2.SetState_PasteMaskPercent(val), value);
            OnPropertyChanged(nameof(PasteMaskExpansionPercent));
        }
    }

    public virtual int PasteMaskExpansion
    {
        get => GetPasteMaskExpansion();
        set => SetPasteMaskExpansion(value);
    }

    public bool PasteMaskExpansionEnabled
    {
        get => GetPasteMaskExpansionEnabled();
        set => SetPasteMaskExpansionEnabled(value);
    }

    public TMaskExpansionMode PasteMaskExpansionMode
    {
        get => GetPasteMaskExpansionMode();
        set => SetPasteMaskExpansionMode(value);
    }

    public int SolderMaskExpansion
    {
        get => GetSolderMaskExpansion();
        set => SetSolderMaskExpansion(value);
    }

    public double PropagationDelay
    {
        get => GetPropagationDelay();
        set => SetPropagationDelay(value);
    }

    private TMaskExpansionMode GetPasteMaskExpansionMode()
    {
        // The None-to-Rule mapping affects reads only; the stored mode remains None until a setter
        // writes it.
        var expansionMode = (ParentObject as IPCB_Primitive2).GetState_PasteMaskExpansionMode();
        // EDP-25327 - When creating, if no value is set for the paste mask expansion mode, it might returns
        // TMaskExpansionMode.eMaskExpansionMode_None, which isn't acceptable in the footprint editor.
        // For some reason, Melnotro identifies invalid values as rule or manual expansion mode.
        return expansionMode switch
        {
            TMaskExpansionMode.eMaskExpansionMode_None => TMaskExpansionMode.eMaskExpansionMode_Rule,
            _ => expansionMode
        };
    }

    private void SetPasteMaskExpansionMode(TMaskExpansionMode newValue)
    {
        CallDomainSetter<TMaskExpansionMode>(val
            => (ParentObject as IPCB_Primitive2).SetState_PasteMaskExpansionMode(val), newValue);
        OnPropertyChanged(nameof(PasteMaskExpansionMode));
    }

    private bool GetSolderMaskExpansionEnabled()
    {
        var expansionMode = (ParentObject as IPCB_Primitive2).GetState_SolderMaskExpansionMode();
        // Anything other than None counts as enabled. Because GetSolderMaskExpansionMode reports
        // None as Rule, the panel can show the mode as Rule while this flag is false.
        return expansionMode != TMaskExpansionMode.eMaskExpansionMode_None;
    }

    // If select the option in the dropdown then use RULE enaum instead of MANUAL
    private void SetSolderMaskExpansionEnabled(bool newValue)
    {
        // true selects Rule and false selects None; Manual is never chosen here.
        var expansionMode = newValue ? TMaskExpansionMode.eMaskExpansionMode_Rule : TMaskExpansionMode.eMaskExpansionMode_None;

        CallDomainSetter<TMaskExpansionMode>(val
            => (ParentObject as IPCB_Primitive2).SetState_SolderMaskExpansionMode(val), expansionMode);
        // The notification names SolderMaskExpansionMode, not SolderMaskExpansionEnabled.
        OnPropertyChanged(nameof(SolderMaskExpansionMode));
    }

    private int GetPasteMaskExpansion()
    {
        return (ParentObject as IPCB_Primitive2).GetState_PasteMaskExpansion();
    }

    private void SetPasteMaskExpansion(int newValue)
    {
        CallDomainSetter<int>(val
            => (ParentObject as IPCB_Primitive2).SetState_PasteMaskExpansion(val), newValue);
        OnPropertyChanged(nameof(PasteMaskExpansion));
    }

    protected virtual bool GetPasteMaskExpansionEnabled()
    {
        return (ParentObject as IPCB_Primitive2).GetState_PasteMaskEnabled();
    }

    /// <summary>
    /// Writes the paste mode and then the enabled flag in one setter call, and raises no property
    /// change. Example: a via set to false gets None, but a pad set to false keeps Rule with the
    /// flag cleared.
    /// </summary>
    protected virtual void SetPasteMaskExpansionEnabled(bool newValue)
    {
        CallDomainSetter<bool>(val =>
        {
            var enabled = val;
            var expansionMode = enabled || ParentObject.GetState_ObjectID() == TObjectId.ePadObject
                ? TMaskExpansionMode.eMaskExpansionMode_Rule
                : TMaskExpansionMode.eMaskExpansionMode_None;
            IPCB_Primitive2 primitive = ParentObject as IPCB_Primitive2;
            primitive.SetState_PasteMaskExpansionMode(expansionMode);
            primitive.SetState_PasteMaskEnabled(enabled);
        }, newValue);
    }

    protected virtual TMaskExpansionMode GetSolderMaskExpansionMode()
    {
        var expansionMode = (ParentObject as IPCB_Primitive2).GetState_SolderMaskExpansionMode();
        // EDP-25327 - When creating, if no value is set for the solder mask expansion mode, it might returns
        // TMaskExpansionMode.eMaskExpansionMode_None, which isn't acceptable in the footprint editor.
        // For some reason, Melnotro identifies invalid values as rule or manual expansion mode.
        return expansionMode switch
        {
            TMaskExpansionMode.eMaskExpansionMode_None => TMaskExpansionMode.eMaskExpansionMode_Rule,
            _ => expansionMode
        };
    }

    protected virtual void SetSolderMaskExpansionMode(TMaskExpansionMode newValue)
    {
        CallDomainSetter<TMaskExpansionMode>(val
            => (ParentObject as IPCB_Primitive2).SetState_SolderMaskExpansionMode(val), newValue);
        OnPropertyChanged(nameof(SolderMaskExpansionMode));
    }

    private int GetSolderMaskExpansion()
    {
        return (ParentObject as IPCB_Primitive2).GetState_SolderMaskExpansion();
    }

    private void SetSolderMaskExpansion(int newValue)
    {
        CallDomainSetter<int>(val
            => (ParentObject as IPCB_Primitive2).SetState_SolderMaskExpansion(val), newValue);
        OnPropertyChanged(nameof(SolderMaskExpansion));
    }

    private double GetPropagationDelay()
    {
        // The primitive is read through IPCB_PrimDelay.
        return (ParentObject as IPCB_PrimDelay).GetState_PropagationDelay();
    }

    private void SetPropagationDelay(double newValue)
    {
        CallDomainSetter<double>(val
            => (ParentObject as IPCB_PrimDelay).SetState_PropagationDelay(val), newValue);
        OnPropertyChanged(nameof(PropagationDelay));
    }

    /// <summary>
    /// Hides the base property with a typed view; it is null when the base object is not an
    /// IPCB_Primitive.
    /// </summary>
    protected new IPCB_Primitive ParentObject => base.ParentObject as IPCB_Primitive;

    private bool GetLocked()
    {
        return !ParentObject.GetState_Moveable();
    }

    private void SetLocked(bool newValue)
    {
        // The value is stored inverted: Locked true writes Moveable false.
        CallDomainSetter<bool>(val => ParentObject.SetState_Moveable(!val), newValue);
        OnPropertyChanged(nameof(Locked));
    }

    protected virtual string GetNetName()
    {
        var net = ParentObject.GetState_Net();
        if (net == null)
        {
            return "N/A";
        }
        // Releases the net's COM reference when the method returns, after the name has been read.
        using var releaser = new ComObjectReleaser(net);
        return net.GetState_Name() ?? "N/A";
    }

    protected virtual string GetNetClassName()
    {
        // Tests the live net, not the cache, so a primitive without a net shows "N/A" even if an
        // older class name is still cached.
        if (ParentObject.GetState_Net() == null)
        {
            return "N/A";
        }

        return firstNetClassName;
    }

    private string GetDiffPairClassName()
    {
        if (DiffPair == null)
        {
            return "N/A";
        }

        return firstDiffPairClassName;
    }

    private string GetSignalClassName()
    {
        if (Signal == null)
        {
            return "N/A";
        }

        return firstSignalClassName;
    }

    protected virtual string GetDiffPairName()
    {
        return DiffPair?.GetState_Name() ?? "N/A";
    }

    protected virtual string GetSignalName()
    {
        return Signal?.GetState_Name() ?? "N/A";
    }

    /// <summary>
    /// long.MaxValue stands for "no length" in four cases: no net, a net that is not IPCB_Net2, a
    /// disabled length, or -1 returned for the signal length.
    /// </summary>
    protected virtual long GetNetLength()
    {
        if (ParentObject?.GetState_Net() is IPCB_Net2 net)
        {
            if (net.GetState_IsDisabledLength())
            {
                // Disabled length (e.g. on Jumpers), no result will come back
                return long.MaxValue;
            }

            var length = net.GetState_SignalLength();
            if (length == -1)
            {
                return long.MaxValue;
            }
            return length;
        }

        return long.MaxValue;
    }

    protected virtual double GetNetDelay()
    {
        // NaN stands for "no delay". The net is fetched again for the type test below.
        if (ParentObject?.GetState_Net() is IPCB_Net2 net && net.GetState_IsDisabledLength())
        {
            // Disabled length (e.g. on Jumpers), no result will come back
            return double.NaN;
        }

        // The net must also implement IPCB_PrimDelay to supply a delay.
        if (ParentObject?.GetState_Net() is not IPCB_PrimDelay delayable)
        {
            return double.NaN;
        }

        return delayable.GetState_PropagationDelay();
    }

    /// <summary>
    /// Same pattern as GetNetDelay: NaN for a disabled length or a net without electrical
    /// parameters, otherwise the net's current.
    /// </summary>
    protected virtual double GetCurrent()
    {
        if (ParentObject?.GetState_Net() is IPCB_Net2 net && net.GetState_IsDisabledLength())
        {
            // Disabled length (e.g. on Jumpers), no result will come back
            return double.NaN;
        }

        if (ParentObject?.GetState_Net() is not IPCB_ElectricalParameters electrical)
        {
            return double.NaN;
        }

        return electrical.GetState_Current();
    }

    /// <summary>
    /// Same pattern for resistance, read from the net rather than from the primitive.
    /// </summary>
    protected virtual double GetResistance()
    {
        if (ParentObject?.GetState_Net() is IPCB_Net2 net && net.GetState_IsDisabledLength())
        {
            // Disabled length (e.g. on Jumpers), no result will come back
            return double.NaN;
        }

        if (ParentObject?.GetState_Net() is not IPCB_ElectricalParameters electrical)
        {
            return double.NaN;
        }

        return electrical.GetState_Resistance();
    }

    /// <summary>
    /// Each free mechanical layer becomes a wrapper built from its V7 layer ID, display name,
    /// converted color and route-tool-path flag; the result is a materialized list in display
    /// order.
    /// </summary>
    public IEnumerable<PcbLayerWrapper> GetFreeMechanicalLayerListInDisplayOrder()
    {
        if (Board == null)
        {
            return Enumerable.Empty<PcbLayerWrapper>();
        }

        List<PcbLayerWrapper> layers = new List<PcbLayerWrapper>();
        foreach (var layerObject in EnumerateFreeMechanicalLayerListInDisplayOrder())
        {
            var v7Layer = layerObject.V7_LayerID();
            layers.Add(new PcbLayerWrapper(v7Layer, (layerObject as IPCB_LayerObject_V7).GetState_LayerOriginalDispalayName(), v7Layer.LayerColor().PcbColorToColor(),
                LayerHelper.IsRouteToolPathLayer(v7Layer, Board)));
        }

        return layers;
    }

    public IEnumerable<IPCB_LayerObject> EnumerateFreeMechanicalLayerListInDisplayOrder()
    {
        if (Board == null)
        {
            return Enumerable.Empty<IPCB_LayerObject>();
        }
        // The board's free mechanical layers are narrowed by the primitive's layer restriction;
        // the cast gives null when the primitive does not implement IPCB_LayerRestriction.
        return ((IEdpDataObjectHelper)DataObjectHelper).PcbHelperService.ApplyValidLayerSet(
            ((IEdpDataObjectHelper)DataObjectHelper).PcbHelperService.GetFreeMechanicalLayers(Board),
            ParentObject as IPCB_LayerRestriction);
    }

    public IEnumerable<PcbNetInterfaceWrapper> GetNetList()
    {
        return EnumerateNets().Select(n => new PcbNetInterfaceWrapper(n));
    }

    public IEnumerable<IPCB_Net> EnumerateNets()
    {
        return ((IEdpDataObjectHelper)DataObjectHelper).PcbHelperService.GetNetList(Board);
    }

    public IEnumerable<PcbPadViaTemplateInterfaceWrapper> GetPadViaTemplates(PadViaTemplateFilter filter = null)
    {
        // The lazy template sequence is fully consumed here, so every yielded template gets a
        // wrapper before sorting.
        var templates = EnumeratePadViaTemplates(filter)
            .Select(t => new PcbPadViaTemplateInterfaceWrapper(t))
            .ToList();

        // Sorted by each wrapper's ToString text with string.CompareTo, across library and cache
        // templates together.
        templates.Sort((a, b) => a.ToString().CompareTo(b.ToString()));
        return templates;
    }

    /// <summary>
    /// Lazy iterator: library templates come first, then cache templates. A rejected template is
    /// released at once, while yielded ones go to the caller. A null filter accepts all, and the
    /// using blocks release each library even when the caller stops early.
    /// </summary>
    public IEnumerable<IPCB_PadViaTemplate> EnumeratePadViaTemplates(PadViaTemplateFilter filter)
    {
        if (Board == null)
        {
            yield break;
        }

        var library = Board.GetState_PadViaLibrary();
        if (library != null)
        {
            using var releaser = new ComObjectReleaser(library);
            // The count is read again on each pass of the loop.
            for (var i = 0; i < library.GetState_Count(); i++)
            {
                var template = library.GetState_Template(i);
                if (filter == null || filter(template))
                {
                    yield return template;
                }
                else
                {
                    ComObjectReleaser.ReleaseComObject(template);
                }
            }
        }

        var cacheLibrary = Board.GetState_PadViaCache();
        if (cacheLibrary != null)
        {
            using var releaser = new ComObjectReleaser(cacheLibrary);
            for (var i = 0; i < cacheLibrary.GetState_Count(); i++)
            {
                var template = cacheLibrary.GetState_Template(i);
                if (filter == null || filter(template))
                {
                    yield return template;
                }
                else
                {
                    ComObjectReleaser.ReleaseComObject(template);
                }
            }
        }
    }

    public IPCB_PadViaTemplate GetPadViaTemplateById(string id)
    {
        return ((IEdpDataObjectHelper)DataObjectHelper).PcbHelperService.GetPadViaTemplateById(id, Board);
    }

    /// <summary>
    /// Always returns an empty list.
    /// </summary>
    public IEnumerable<PcbDrillPairInterfaceWrapper> GetLayerPairs()
    {
        // stack symmetry should not be supported
        return new List<PcbDrillPairInterfaceWrapper>();
    }

    public override IPCB_Board GetBoard()
    {
        // The board comes from the primitive's own state.
        return ParentObject.GetState_Board();
    }

    protected int GetBoardOriginXOffset()
    {
        return Board?.GetState_XOrigin() ?? 0;
    }

    protected int GetBoardOriginYOffset()
    {
        return Board?.GetState_YOrigin() ?? 0;
    }

    /// <summary>
    /// Set adds the board origin and Get subtracts it. Example: an X origin of 1000 turns a panel
    /// value of 250 into a stored 1250, and reading 1250 gives back 250. With no board the offset
    /// is 0.
    /// </summary>
    public int TranslateXCoordForSet(int value)
    {
        return value + GetBoardOriginXOffset();
    }

    public int TranslateXCoordForGet(int value)
    {
        return value - GetBoardOriginXOffset();
    }

    public int TranslateYCoordForSet(int value)
    {
        return value + GetBoardOriginYOffset();
    }

    public int TranslateYCoordForGet(int value)
    {
        return value - GetBoardOriginYOffset();
    }

    public TV7_Layer ActiveLayer
    {
        get => GetActiveLayer();
        set => SetActiveLayer(value);
    }

    private TV7_Layer GetActiveLayer()
    {
        // Without a board, a default layer value is returned.
        return Board?.GetState_CurrentLayerV7() ?? new TV7_Layer();
    }

    private void SetActiveLayer(TV7_Layer newValue)
    {
        // Shows the layer, makes it current, refreshes the layer tabs and only then moves the
        // primitive, all inside one InvokeDomainMethod bracket.
        InvokeDomainMethod(() =>
        {
            Board.SetState_LayerIsDisplayed(newValue, true);
            Board.SetState_CurrentLayerV7(newValue);
            Board.ViewManager_UpdateLayerTabs();
            ParentObject.SetState_V7Layer(newValue);
        });
        OnPropertyChanged(nameof(ActiveLayer));
    }

    public override void SetSpecialStringForSelectedObject(string value, object attribute, object[] boards)
    {
        if (Board is IPCB_BoardEx board)
        {
            // Keeps only IPCB_Board entries and removes duplicates before wrapping. The attribute
            // must be a boxed TPrimitiveAttribute for the cast to succeed. If Board is not
            // IPCB_BoardEx, nothing happens.
            var boardCollection = new PcbBoardCollectionWrapper(boards.OfType<IPCB_Board>().Distinct());
            board.GetExpressionManager().ShowSmartEdit(value, (int)(TPrimitiveAttribute)attribute, (IPCB_BoardCollection)boardCollection);
        }
    }

    public override object GetObjectDocument()
    {
        return Board;
    }

    /// <summary>
    /// Gets the calculated delay for the selected net, this value may be different than the Delay value in some cases, like when the topology is a daisy chain top to bottom
    /// </summary>
    public double CalculatedDelay => GetCalculatedDelay();

    protected virtual double GetCalculatedDelay()
    {
        // Base behaviour returns Delay unchanged; subclasses override it to calculate a different
        // value.
        return Delay;
    }

    public void SetSharedUnionLocked(TV7_Layer layer, bool value)
    {
        // Both shared-union helpers forward the wrapped primitive and the layer to the pad helper.
        PcbHelper.Pad.SetSharedUnionLocked(ParentObject, layer, value);
    }

    public bool GetSharedUnionLocked(TV7_Layer layer)
    {
        return PcbHelper.Pad.GetSharedUnionLocked(ParentObject, layer);
    }

    /// <inheritdoc />
    public override bool IsAvailable => ParentObject != null && ParentObject.I_ObjectAddress() != IntPtr.Zero;

    /// <summary>
    /// Reads current and resistance from the primitive itself, unlike Current and Resistance, which
    /// read the net; 0 when the interface is missing.
    /// </summary>
    public double SelectedCurrent => (ParentObject as IPCB_ElectricalParameters)?.GetState_Current() ?? default(double);
    public double SelectedResistance => (ParentObject as IPCB_ElectricalParameters)?.GetState_Resistance() ?? default(double);

    /// <summary>
    /// Zero in the base class; subclasses supply per-element values.
    /// </summary>
    public virtual long NetElementIndividualLength => default;
    public virtual double NetElementIndividualDelay => default;
    public virtual double NetElementIndividualResistance => default;

    /// <summary>
    /// Returns the available layers that can be used by the board in which this primitive is included.
    /// </summary>
    /// <returns>The IPCB_LayerObject interfaces.</returns>
    public virtual IEnumerable<IPCB_LayerObject> GetAvailableLayers()
    {
        // Signal, internal-plane, mechanical and miscellaneous layers are concatenated in that
        // order, then filtered by ApplyValidLayerSet.
        return ApplyValidLayerSet(EnumerateSignalLayers().Concat(EnumerateInternalPlaneLayers()).Concat(EnumerateMechanicalLayers(false)).Concat(EnumerateMiscLayers(false, false)));
    }

    public IPCB_LayerObject GetCurrentLayerObj()
    {
        // Null when there is no board or layer stack.
        return Board?.GetState_LayerStack_V7()?.GetState_LayerObject_V7(Layer);
    }

    public virtual TV7_Layer Layer
    {
        get => GetLayer();
        set => SetLayer(value);
    }

    /// <summary>
    /// True only when the layer ID equals the multi-layer ID.
    /// </summary>
    public virtual bool IsMultiLayer => Layer.ID == (uint)PcbLayerId.MultiLayer;

    private TV7_Layer GetLayer()
    {
        return ParentObject.GetState_V7Layer();
    }

    private void SetLayer(TV7_Layer newValue)
    {
        // Goes through CallDomainSetter like the other setters, then announces Layer.
        CallDomainSetter<TV7_Layer>(val => ParentObject.SetState_V7Layer(val), newValue);
        OnPropertyChanged(nameof(Layer));
    }
}
