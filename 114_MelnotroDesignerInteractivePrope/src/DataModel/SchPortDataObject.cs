/*
 * Adapts a schematic port for the interactive properties panel. Net information is forwarded to a
 * SchNetRelatedDataObject that each constructor builds from this object and the port. That
 * includes net parameters, rules and classes, physical color and name, and the high-speed and
 * power settings. Initialize caches the port's "CrossRef" parameter, and the cross-reference
 * hidden and locked properties act on that cached parameter, except that in document-options mode
 * the hidden flag goes to a per-unit-system document default. Plain port properties read port
 * state directly and write through CallDomainSetter or InvokeDomainMethod, and the line-style and
 * fill members alias BorderWidth, Color and AreaColor.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;

public class SchPortDataObject : SchParametrizedGroupDataObject, ISchFont,
    IWrapperGroupEditDataObject<SchParameterWrapper>, INetParametersSource, ILineStyleDataObject,
    IFillDataObject
{
    #region Fields

    /// <summary>
    /// Created by OnCreating from both constructors, so the net-forwarding members below
    /// dereference it without a null check; it receives ParentObject as it is at construction time.
    /// </summary>
    private SchNetRelatedDataObject netRelatedDataObject;

    #endregion

    #region INetParametersSource members

    public SchParameterWrapperCollection NetParameters => netRelatedDataObject.NetParameters;

    public SchParameterWrapperCollection NetRules => netRelatedDataObject.NetRules;

    public SchParameterWrapperCollection NetClasses => netRelatedDataObject.NetClasses;

    public uint PhysicalColor
    {
        get => netRelatedDataObject.PhysicalColor;
        set => netRelatedDataObject.PhysicalColor = value;
    }

    public string PhysicalName => netRelatedDataObject.PhysicalName;

    public string NetName => netRelatedDataObject.NetName;

    /// <summary>
    /// Unlike the other net members this calls a method, so the pair name is computed again on
    /// every read.
    /// </summary>
    public string DifferentialPair => netRelatedDataObject.GetDifferentialPairName();

    public bool HighSpeed
    {
        get => netRelatedDataObject.HighSpeed;
        set => netRelatedDataObject.HighSpeed = value;
    }

    public double HighSpeedValue
    {
        get => netRelatedDataObject.HighSpeedValue;
        set => netRelatedDataObject.HighSpeedValue = value;
    }

    public bool PowerNet
    {
        get => netRelatedDataObject.PowerNet;
        set => netRelatedDataObject.PowerNet = value;
    }

    public double PowerNetValue
    {
        get => netRelatedDataObject.PowerNetValue;
        set => netRelatedDataObject.PowerNetValue = value;
    }

    public SchParameterWrapper AddParameter(string name, string value)
    {
        return netRelatedDataObject.AddParameter(name, value);
    }

    public bool EditRule(SchParameterWrapper parameter)
    {
        return netRelatedDataObject.EditRule(parameter);
    }

    /// <summary>
    /// Copies are delegated to the net helper instead of the base group implementation.
    /// </summary>
    public override SchParameterWrapper AddParameterCopy(SchParameterWrapper parameter)
    {
        return netRelatedDataObject.AddParameterCopy(parameter);
    }

    public bool IsReadOnly => netRelatedDataObject.IsReadOnly;

    public bool IsPhysicalColorReadOnly => netRelatedDataObject.IsPhysicalColorReadOnly;

    /// <summary>
    /// Removal is passed to both the net helper and the base group, net helper first, so the caller
    /// need not know which of them holds the wrapper.
    /// </summary>
    public void RemoveWrapper(SchParameterWrapper wrapper)
    {
        netRelatedDataObject.RemoveWrapper(wrapper);
        base.RemoveWrapper(wrapper);
    }
    #endregion

    /// <summary>
    /// The base is initialized first, then the "CrossRef" parameter is looked up by name and cached
    /// in crossRef. If the parent is not an ISchPort, crossRef keeps its earlier value, which is
    /// null on a new object, and the cross-reference getters then return false.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        // ParentObject is typed as ISch_Port; this checks the separate ISchPort interface, which
        // exposes the parameter lookup.
        if (ParentObject is ISchPort schPort)
        {
            crossRef = schPort.GetState_ParameterByName("CrossRef");
        }
    }


    #region ISchFont members
    public string FontPropertyName => "Font";

    /// <summary>
    /// Created on first read and cached in font, so later reads return the same wrapper.
    /// </summary>
    public SchFontWrapper Font => font ??= SchFontWrapper.GetFont(this);
    public int GetFontId()
    {
        return ParentObject.GetState_FontId();
    }
    /// <summary>
    /// When no port is set the call is skipped without error.
    /// </summary>
    public void SetFontId(int fontId)
    {
        if(ParentObject!= null)
        {
            InvokeDomainMethod(() => ParentObject.SetState_FontId(fontId));
        }
    }

    public uint GetTextColor()
    {
        return ParentObject.GetState_TextColor();
    }

    public void SetTextColor(uint textColor)
    {
        if (ParentObject != null)
        {
            InvokeDomainMethod(() => ParentObject.SetState_TextColor(textColor));
        }        
    }
    #endregion

    #region Other members

    private SchFontWrapper font;
    private SCHInterfaces.ISchParameter crossRef;

    public IEnumerable<SchHarnessTypeWrapper> HarnessTypes
    {
        // Each read asks the helper service again for the harness list of the current document,
        // passing a null name when there is no document. The Select is deferred, so wrappers are
        // built afresh on each enumeration.
        get { return DataObjectHelper.SchHelperService.GetHarnessListFromProject(Document?.GetState_DocumentName()).Select(h => new SchHarnessTypeWrapper(h)); }
    }

    /// <summary>
    /// Splits the port's '|'-separated net name string and drops empty entries; for example "A||B|"
    /// yields A and B. Duplicates are kept in order, and a missing port or a null or empty string
    /// gives an empty sequence.
    /// </summary>
    public IEnumerable<string> GetNetNamesForPort()
    {
        if (ParentObject == null)
        {
            return Enumerable.Empty<string>();
        }

        var nets = ParentObject?.GetState_NetNamesForPort();

        if (string.IsNullOrEmpty(nets))
        {
            return Enumerable.Empty<string>();
        }

        var netList = new List<string>();
        var allNetNames = nets.Split('|');

        foreach(var net in allNetNames)
        {
            if(!string.IsNullOrEmpty(net))
            {
                netList.Add(net);
            }
        }

        return netList;
    }

    public bool IsCrossRefHidden
    {
        get => GetIsCrossRefHidden();
        set => SetIsCrossRefHidden(value);
    }

    /// <summary>
    /// In document-options mode the value is the document default for the unit system matching
    /// MeasurementSystem, or false when the parent is not an ISchCrossReferenceObject. Otherwise it
    /// is the hidden flag of the cached CrossRef parameter, or false when there is none.
    /// </summary>
    private bool GetIsCrossRefHidden()
    {
        if (DisplayMode == PropertiesPanelDisplayMode.DocumentOptions)
        {
            TUnitSystem unitSystem = Converter.MeasurementToUnitSystem(MeasurementSystem);
            return (ParentObject as ISchCrossReferenceObject)?.GetState_DefaultCrossRefHidden(unitSystem) ?? false;
        }

        return crossRef?.GetState_IsHidden() ?? false;
    }

    /// <summary>
    /// Mirrors the getter's two modes, and the change notification is raised after either branch.
    /// </summary>
    private void SetIsCrossRefHidden(bool value)
    {
        if (DisplayMode == PropertiesPanelDisplayMode.DocumentOptions)
        {
            TUnitSystem unitSystem = Converter.MeasurementToUnitSystem(MeasurementSystem);
            (ParentObject as ISchCrossReferenceObject)?.SetState_DefaultCrossRefHidden(unitSystem, value);
        }
        else
        {
            /// Calling "crossRef.SetState_IsHidden(value);" directly may cause a crash,
            /// so InvokeDomainMethod is used.
            InvokeDomainMethod(crossRef as ISch_GraphicalObject, () =>
            crossRef.SetState_IsHidden(value)
            );
        }

        OnPropertyChanged(nameof(IsCrossRefHidden));
    }

    public bool IsCrossRefLocked
    {
        // Counts as locked when the read-only state is either of the two formatting-editing
        // variants, and is false with no CrossRef parameter. The setter writes only
        // WithVisibilityAndFormattingEditing or NotReadOnly, so a parameter in the
        // WithFormattingEditing state reads true, and setting true switches it to the visibility
        // variant.
        get => crossRef?.GetState_ReadOnlyState() == TParameter_ReadOnlyState.eParameter_ReadOnlyStateWithVisibilityAndFormattingEditing ||
            crossRef?.GetState_ReadOnlyState() == TParameter_ReadOnlyState.eParameter_ReadOnlyStateWithFormattingEditing;
        set
        {
            // The null-conditional call inside the lambda skips the write when no CrossRef
            // parameter is cached, yet the notification below is still raised.
            InvokeDomainMethod(crossRef as ISch_GraphicalObject,
                () => crossRef?.SetState_ReadOnlyState(value ? TParameter_ReadOnlyState.eParameter_ReadOnlyStateWithVisibilityAndFormattingEditing : TParameter_ReadOnlyState.eParameter_ReadOnlyState_NotReadOnly));

            OnPropertyChanged(nameof(IsCrossRefLocked));
        }
    }

    public string HarnessType
    {
        get { return GetHarnessType(); }
        set { SetHarnessType(value); }
    }

    /// <summary>
    /// An empty harness type is returned as null, so callers see the same value whether the port
    /// has no harness type or no port is set.
    /// </summary>
    private string GetHarnessType()
    {
        var harnessType = ParentObject?.GetState_HarnessType();

        if(string.IsNullOrEmpty(harnessType))
        {
            return null;
        }

        return harnessType;
    }

    private void SetHarnessType(string newValue)
    {
        CallDomainSetter(val => { ParentObject.SetState_HarnessType(val); }, newValue);
        OnPropertyChanged(nameof(HarnessType));
    }

    //Linestyle properties        
    public string LineStyleName => "Border";

    public bool ShowLineStyleVisible => false;

    /// <summary>
    /// Plain stored value, neither read from nor written to the port.
    /// </summary>
    public bool IsLineVisible { get; set; }

    public bool ShowLineWidth => true;

    /// <summary>
    /// Aliases BorderWidth, so a write goes through SetBorderWidth and the notification raised
    /// names BorderWidth, not LineWidth.
    /// </summary>
    public TSize LineWidth
    {
        get => BorderWidth;
        set => BorderWidth = value;
    }

    public uint LineColor
    {
        get => Color;
        set => Color = value;
    }

    public bool ShowIsSolid => false;

    /// <summary>
    /// Like IsLineVisible, kept only in this object and not tied to port state.
    /// </summary>
    public bool IsSolid { get; set; }

    public uint FillColor
    {
        get => AreaColor;
        set => AreaColor = value;
    }
    #endregion

    #region Common members
    public SchPortDataObject()
    {
        OnCreating();
    }

    public SchPortDataObject(
        ISch_Port parentObject,
        IDataObjectHelper DataObjectHelper)
        : base(parentObject, DataObjectHelper)
    {
        OnCreating();
    }

    /// <summary>
    /// Called by both constructors so netRelatedDataObject exists however the object is made.
    /// </summary>
    private void OnCreating()
    {
        netRelatedDataObject = new SchNetRelatedDataObject(this, ParentObject);
    }

    /// <summary>
    /// The 'as' cast gives null when the base parent is not an ISch_Port, which is what the font
    /// and text-color setters test for.
    /// </summary>
    protected ISch_Port ParentObject => base.ParentObject as ISch_Port;

    public override int ObjectId => 38;

    public int Width
    {
        get => GetWidth();
        set => SetWidth(value);
    }

    public int Height
    {
        get => GetHeight();
        set => SetHeight(value);
    }

    public THorizontalAlign Alignment
    {
        get => GetAlignment();
        set => SetAlignment(value);
    }

    public TSize BorderWidth
    {
        get => GetBorderWidth();
        set => SetBorderWidth(value);
    }

    public TPortArrowStyle Style
    {
        get => GetStyle();
        set => SetStyle(value);
    }

    public string Name
    {
        get => GetName();
        set => SetName(value);
    }

    public TPortIO IOType
    {
        get => GetIOType();
        set => SetIOType(value);
    }

    public bool AutoSize
    {
        get => GetAutoSize();
        set => SetAutoSize(value);
    }

    public bool HarnessTypeInferred
    {
        get => GetHarnessTypeInferred();
        set => SetHarnessTypeInferred(value);
    }

    public string CrossRef
    {
        get => GetCrossRef();
        set => SetCrossRef(value);
    }

    private int GetWidth()
    {
        return ParentObject.GetState_Width();
    }

    /// <summary>
    /// Like each property setter here, the port write is handed to CallDomainSetter as a lambda
    /// with the new value, and the change notification follows under the public property name.
    /// </summary>
    private void SetWidth(int newValue)
    {
        CallDomainSetter(val => { ParentObject.SetState_Width(val); }, newValue);
        OnPropertyChanged(nameof(Width));
    }

    private int GetHeight()
    {
        return ParentObject.GetState_Height();
    }

    private void SetHeight(int newValue)
    {
        CallDomainSetter(val => { ParentObject.SetState_Height(val); }, newValue);
        OnPropertyChanged(nameof(Height));
    }

    private THorizontalAlign GetAlignment()
    {
        return ParentObject.GetState_Alignment();
    }

    private void SetAlignment(THorizontalAlign newValue)
    {
        CallDomainSetter(val => { ParentObject.SetState_Alignment(val); }, newValue);
        OnPropertyChanged(nameof(Alignment));
    }

    private TSize GetBorderWidth()
    {
        return ParentObject.GetState_BorderWidth();
    }

    private void SetBorderWidth(TSize newValue)
    {
        CallDomainSetter(val => { ParentObject.SetState_BorderWidth(val); }, newValue);
        OnPropertyChanged(nameof(BorderWidth));
    }

    private TPortArrowStyle GetStyle()
    {
        return ParentObject.GetState_Style();
    }

    private void SetStyle(TPortArrowStyle newValue)
    {
        CallDomainSetter(val => { ParentObject.SetState_Style(val); }, newValue);
        OnPropertyChanged(nameof(Style));
    }

    private string GetName()
    {
        return ParentObject.GetState_Name();
    }

    private void SetName(string newValue)
    {
        CallDomainSetter(val => { ParentObject.SetState_Name(val); }, newValue);
        OnPropertyChanged(nameof(Name));
    }

    private TPortIO GetIOType()
    {
        return ParentObject.GetState_IOType();
    }

    private void SetIOType(TPortIO newValue)
    {
        CallDomainSetter(val => { ParentObject.SetState_IOType(val); }, newValue);
        OnPropertyChanged(nameof(IOType));
    }

    private bool GetAutoSize()
    {
        return ParentObject.GetState_AutoSize();
    }

    private void SetAutoSize(bool newValue)
    {
        CallDomainSetter(val => { ParentObject.SetState_AutoSize(val); }, newValue);
        OnPropertyChanged(nameof(AutoSize));
    }

    /// <summary>
    /// Requires the port to implement ISchPort as well; otherwise the cast gives null and the call
    /// throws.
    /// </summary>
    private bool GetHarnessTypeInferred()
    {
        return (ParentObject as ISchPort).GetState_HarnessTypeInferred();
    }

    private void SetHarnessTypeInferred(bool newValue)
    {
        CallDomainSetter(val => { (ParentObject as ISchPort).SetState_HarnessTypeInferred(val); }, newValue);
        OnPropertyChanged(nameof(HarnessTypeInferred));
    }

    /// <summary>
    /// This string comes from the port's own CrossRef state, separate from the cached CrossRef
    /// parameter used by the hidden and locked properties.
    /// </summary>
    private string GetCrossRef()
    {
        return ParentObject.GetState_CrossRef();
    }

    private void SetCrossRef(string newValue)
    {
        CallDomainSetter(val => { ParentObject.SetState_CrossRef(val); }, newValue);
        OnPropertyChanged(nameof(CrossRef));
    }
    #endregion

}
