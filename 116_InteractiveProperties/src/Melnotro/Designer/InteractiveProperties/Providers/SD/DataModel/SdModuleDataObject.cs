using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;
using InteractiveProperties.Providers.SD.DataModel.Helpers;
using InteractiveProperties.Providers.SD.DataModel.Services;
using JetBrains.Annotations;
using Rt_SystemDesign;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel;

/// <summary>
/// Property-panel data object for a module drawing object. Title values come from a linked title
/// source, all other values from the module itself, and every setter routes through
/// CallDomainSetter before raising PropertyChanged.
/// </summary>
public class SdModuleDataObject : SdParametrizedDataObject
{
    [CanBeNull] private SdFontWrapper commentFont;
    private ILinkedPropertySource titleSource;

    /// <summary>
    /// Cached on first successful lookup. While the parent is missing or returns null, every read
    /// asks again, so the title appears once the parent can supply one.
    /// </summary>
    [CanBeNull]
    public ILinkedPropertySource TitleSource => titleSource ?? (titleSource = ParentObject?.GetTitle());
    /// <summary>
    /// A new wrapper collection is built on every read, so bindings that compare references see a
    /// new instance each time.
    /// </summary>
    public ViewModelWrapperCollection<SdEntryWrapper> Entries => GetEntries();
    public ViewModelWrapperCollection<SdFunctionalBlockWrapper> FunctionalBlocks => GetFunctionalBlocks();
    public string[] Sources => ParentObject?.GetSources();
    public AssemblyRevision[] Revisions => ParentObject?.GetRevisions();
    public string[] Boards => ParentObject?.GetBoards();

    public void SelectProject()
    {
        ParentObject?.SelectProject();
    }

    /// <summary>
    /// Wraps each functional block of the parent in a collection owned by this object. Without a
    /// parent the collection is empty rather than null.
    /// </summary>
    private ViewModelWrapperCollection<SdFunctionalBlockWrapper> GetFunctionalBlocks()
    {
        var wrapperCollection = new ViewModelWrapperCollection<SdFunctionalBlockWrapper>(new[] { this });
        var blocks = ParentObject?.GetFunctionalBlocks() ?? CollectionHelper.Empty<IDrawingObjectFunctionalBlock>();
        foreach (var block in blocks)
        {
            var wrapper = new SdFunctionalBlockWrapper(block);
            wrapperCollection.Add(wrapper);
        }
        return wrapperCollection;
    }

    public void AddEntry()
    {
        ParentObject?.AddEntry();
    }

    /// <summary>
    /// Entries whose wrapped object is not an IDrawingObjectEntry are dropped. When nothing
    /// remains, the parent is not called, so an empty selection never reaches the domain.
    /// </summary>
    public void RemoveEntries(SdEntryWrapper[] entries)
    {
        var drawingObjectEntries =
            entries.Select(wrapper => wrapper.WrappedObject).OfType<IDrawingObjectEntry>().ToArray();
        if (drawingObjectEntries.Length > 0)
        {
            ParentObject?.RemoveEntries(drawingObjectEntries);
        }
    }

    public void AddFunctionalBlock()
    {
        ParentObject?.AddFunctionalBlock();
    }

    /// <summary>
    /// When the wrapped object is not a functional block, the cast yields null and that null is
    /// passed to the parent.
    /// </summary>
    public void RemoveFunctionalBlock(SdFunctionalBlockWrapper block)
    {
        var blockDrawObj = block.WrappedObject as IDrawingObjectFunctionalBlock;
        ParentObject?.RemoveFunctionalBlock(blockDrawObj);
    }
    
    private ViewModelWrapperCollection<SdEntryWrapper> GetEntries()
    {
        var wrapperCollection = new ViewModelWrapperCollection<SdEntryWrapper>(new[] { this });
        var entries = ParentObject?.GetEntries() ?? CollectionHelper.Empty<IDrawingObjectEntry>();
        foreach (var entry in entries)
        {
            var wrapper = new SdEntryWrapper(entry);
            wrapperCollection.Add(wrapper);
        }

        return wrapperCollection;
    }

    /// <summary>
    /// Each axis is edited separately while the domain stores a whole Position. The setter rebuilds
    /// the position with only X changed and writes it back through ModuleTitlePosition. That write
    /// also raises ModuleTitlePosition, so both names notify.
    /// </summary>
    public double ModuleTitlePositionX
    {
        get => ModuleTitlePosition.X;
        set
        {
            // Exact double comparison; any difference at all, however small, triggers a domain
            // write.
            if (ModuleTitlePosition.X != value)
            {
                var newPosition = PositionService.GetChangedPosition(ModuleTitlePosition, positionX: value);
                ModuleTitlePosition = newPosition;
                OnPropertyChanged(nameof(ModuleTitlePositionX));
            }
        }
    }

    /// <summary>
    /// Without a parent, entries are not editable but the board can be set, so the two defaults
    /// differ on purpose of the code as written: false and true.
    /// </summary>
    public bool CanEditEntries => ParentObject?.CanEditEntries() ?? false;
    public bool CanSetBoard => ParentObject?.CanSetBoard() ?? true;

    public void MergeEntries(SdEntryWrapper[] entries)
    {
        var drawingObjectEntries =
            entries.Select(wrapper => wrapper.WrappedObject).OfType<IDrawingObjectEntry>().ToArray();
        if (drawingObjectEntries.Length > 0)
        {
            ParentObject?.MergeEntries(drawingObjectEntries);
        }
    }

    /// <summary>
    /// Mirrors MergeEntries. An empty or foreign selection always reports false.
    /// </summary>
    public bool CanMergeEntries(SdEntryWrapper[] entries)
    {
        var  drawingObjectEntries =
            entries.Select(wrapper => wrapper.WrappedObject).OfType<IDrawingObjectEntry>().ToArray();
        if (drawingObjectEntries.Length > 0)
        {
            return ParentObject?.CanMergeEntries(drawingObjectEntries) ?? false;
        }

        return false;
    }

    public void SplitEntry(SdEntryWrapper entry)
    {
        if (entry.WrappedObject is IDrawingObjectEntry drawingObjectEntry)
        {
            ParentObject?.SplitEntry(drawingObjectEntry);
        }
    }

    public bool CanSplitEntry(SdEntryWrapper entry)
    {
        if (entry.WrappedObject is IDrawingObjectEntry drawingObjectEntry)
        {
            return ParentObject?.CanSplitEntry(drawingObjectEntry) ?? false;
        }

        return false;
    }

    /// <summary>
    /// Same pattern as ModuleTitlePositionX, for the Y axis only.
    /// </summary>
    public double ModuleTitlePositionY
    {
        get => ModuleTitlePosition.Y;
        set
        {
            if (ModuleTitlePosition.Y != value)
            {
                var newPosition = PositionService.GetChangedPosition(ModuleTitlePosition, positionY: value);
                ModuleTitlePosition = newPosition;
                OnPropertyChanged(nameof(ModuleTitlePositionY));
            }
        }
    }

    /// <summary>
    /// Same pattern as the position axes: only the autoposition flag changes, X and Y are kept.
    /// </summary>
    public bool ModuleTitleAutoposition
    {
        get => ModuleTitlePosition.Autoposition;
        set
        {
            if (ModuleTitlePosition.Autoposition != value)
            {
                var newPosition = PositionService.GetChangedPosition(ModuleTitlePosition, autoposition: value);
                ModuleTitlePosition = newPosition;
                OnPropertyChanged(nameof(ModuleTitleAutoposition));
            }
        }
    }

    /// <summary>
    /// Without a parent, the default LineStyleSettings value is returned, never null.
    /// </summary>
    public LineStyleSettings GetLineStyleSettings()
    {
        return ParentObject?.GetLineStyleSettings() ?? default(LineStyleSettings);
    }

    /// <summary>
    /// Null while no title source is available. Once built, the wrapper keeps the font read at that
    /// moment and is not refreshed by later title font changes.
    /// </summary>
    [CanBeNull]
    public SdFontWrapper CommentFont
    {
        get
        {
            if (TitleSource == null)
            {
                return null;
            }
            return commentFont ?? (commentFont = new SdFontWrapper(TitleSource.GetPrimitiveFont()));
        }
    }

    #region Constructors

    public SdModuleDataObject()
    {
    }

    /// <summary>
    /// The helper is passed to the base type and later reused for the mated component objects.
    /// </summary>
    public SdModuleDataObject(IModuleDrawingObject parentObject, IDataObjectHelper DataObjectHelper) : base(
        parentObject, DataObjectHelper)
    {
    }

    /// <summary>
    /// Hides the base property with a typed view. It is null when the base parent is not an
    /// IModuleDrawingObject, and the members that use ?. fall back to defaults in that case.
    /// </summary>
    protected new IModuleDrawingObject ParentObject => base.ParentObject as IModuleDrawingObject;

    #endregion

    /// <inheritdoc cref="IDataObject.ObjectId" />
    public override int ObjectId => 1;

    /// <summary>
    ///     Gets or sets the ModuleTitle.
    /// </summary>
    public string ModuleTitle
    {
        get => GetModuleTitle();
        set => SetModuleTitle(value);
    }

    /// <summary>
    ///     Gets or sets the ModuleTitleVisible.
    /// </summary>
    public bool ModuleTitleVisible
    {
        get => GetModuleTitleVisible();
        set => SetModuleTitleVisible(value);
    }

    /// <summary>
    ///     Gets or sets the ModuleTitleFontStyle.
    /// </summary>
    public FontStyle ModuleTitleFontStyle
    {
        get => GetModuleTitleFontStyle();
        set => SetModuleTitleFontStyle(value);
    }

    /// <summary>
    ///     Gets or sets the ModuleTitlePosition.
    /// </summary>
    public Position ModuleTitlePosition
    {
        get => GetModuleTitlePosition();
        set => SetModuleTitlePosition(value);
    }

    /// <summary>
    ///     Gets or sets the ModuleTitleLockPropertyValue.
    /// </summary>
    public bool ModuleTitleLockPropertyValue
    {
        get => GetModuleTitleLockPropertyValue();
        set => SetModuleTitleLockPropertyValue(value);
    }

    /// <summary>
    ///     Gets or sets the ModuleTitleShowPropertyName.
    /// </summary>
    public bool ModuleTitleShowPropertyName
    {
        get => GetModuleTitleShowPropertyName();
        set => SetModuleTitleShowPropertyName(value);
    }

    /// <summary>
    ///     Gets or sets the Source.
    /// </summary>
    public string Source
    {
        get => GetSource();
        set => SetSource(value);
    }

    /// <summary>
    ///     Gets or sets the ProjectName.
    /// </summary>
    public string ProjectName
    {
        get => GetProjectName();
        set => SetProjectName(value);
    }

    /// <summary>
    ///     Gets or sets the Board.
    /// </summary>
    public string Board
    {
        get => GetBoard();
        set => SetBoard(value);
    }

    /// <summary>
    ///     Gets or sets the Width.
    /// </summary>
    public double Width
    {
        get => GetWidth();
        set => SetWidth(value);
    }

    /// <summary>
    ///     Gets or sets the Height.
    /// </summary>
    public double Height
    {
        get => GetHeight();
        set => SetHeight(value);
    }

    /// <summary>
    ///     Gets or sets the LineStyle.
    /// </summary>
    public LineStyle LineStyle
    {
        get => GetLineStyle();
        set => SetLineStyle(value);
    }

    /// <summary>
    ///     Gets or sets the FillStyle.
    /// </summary>
    public FillStyle FillStyle
    {
        get => GetFillStyle();
        set => SetFillStyle(value);
    }

    /// <summary>
    ///     Gets or sets the Revision.
    /// </summary>
    public AssemblyRevision Revision
    {
        get => GetRevision();
        set => SetRevision(value);
    }

    /// <summary>
    ///     Gets or sets the LineColor.
    /// </summary>
    public uint LineColor
    {
        get => GetLineColor();
        set => SetLineColor(value);
    }

    /// <summary>
    ///     Gets or sets the DashPatternPresetId.
    /// </summary>
    public object DashPatternPresetId
    {
        get => GetDashPatternPresetId();
        set => SetDashPatternPresetId(value);
    }
    
    /// <summary>
    ///     Gets or sets the ThicknessPresetId.
    /// </summary>
    public object ThicknessPresetId
    {
        get => GetThicknessPresetId();
        set => SetThicknessPresetId(value);
    }

    #region private methods

    #region Title
    
    /// <summary>
    ///     Gets the title of the module
    /// </summary>
    private string GetModuleTitle()
    {
        // ReSharper disable once PossibleNullReferenceException
        return TitleSource.GetValue();
    }

    /// <summary>
    ///     Sets the title of the module
    /// </summary>
    private void SetModuleTitle(string newValue)
    {
        // Title setters dereference TitleSource without a check, so they assume a title source
        // exists. The notification is raised after the domain call whether or not the value
        // changed.
        CallDomainSetter(val => { TitleSource.SetValue(val); }, newValue);

        OnPropertyChanged(nameof(ModuleTitle));
    }

    /// <summary>
    ///     Gets visibility of the module title
    /// </summary>
    private bool GetModuleTitleVisible()
    {
        return TitleSource.GetVisible();
    }

    /// <summary>
    ///     Sets visibility of the module title
    /// </summary>
    private void SetModuleTitleVisible(bool newValue)
    {
        CallDomainSetter(val => { TitleSource.SetVisible(val); }, newValue);

        OnPropertyChanged(nameof(ModuleTitleVisible));
    }

    /// <summary>
    ///     Gets font style of the module title
    /// </summary>
    private FontStyle GetModuleTitleFontStyle()
    {
        return TitleSource.GetFontStyle();
    }

    /// <summary>
    ///     Sets font style of the module title
    /// </summary>
    private void SetModuleTitleFontStyle(FontStyle newValue)
    {
        CallDomainSetter(val => { TitleSource.SetFontStyle(val); }, newValue);

        OnPropertyChanged(nameof(ModuleTitleFontStyle));
    }

    /// <summary>
    ///     Gets position of the module title
    /// </summary>
    private Position GetModuleTitlePosition()
    {
        return TitleSource.GetPosition();
    }

    /// <summary>
    ///     Sets position of the module title
    /// </summary>
    private void SetModuleTitlePosition(Position newValue)
    {
        CallDomainSetter(val => { TitleSource.SetPosition(val); }, newValue);

        OnPropertyChanged(nameof(ModuleTitlePosition));
    }

    /// <summary>
    ///     Gets LockPropertyValue of the module title
    /// </summary>
    private bool GetModuleTitleLockPropertyValue()
    {
        return TitleSource.GetLockPropertyValue();
    }

    /// <summary>
    ///     Sets LockPropertyValue of the module title
    /// </summary>
    private void SetModuleTitleLockPropertyValue(bool newValue)
    {
        CallDomainSetter(val => { TitleSource.SetLockPropertyValue(val); }, newValue);

        OnPropertyChanged(nameof(ModuleTitleLockPropertyValue));
    }

    /// <summary>
    ///     Gets ShowPropertyName of the module title
    /// </summary>
    private bool GetModuleTitleShowPropertyName()
    {
        return TitleSource.GetShowPropertyName();
    }

    /// <summary>
    ///     Sets ShowPropertyName of the module title
    /// </summary>
    private void SetModuleTitleShowPropertyName(bool newValue)
    {
        CallDomainSetter(val => { TitleSource.SetShowPropertyName(val); }, newValue);

        OnPropertyChanged(nameof(ModuleTitleShowPropertyName));
    }

    #endregion

    #region Source

    /// <summary>
    ///     Gets the source of the module
    /// </summary>
    private string GetSource()
    {
        // ReSharper disable once PossibleNullReferenceException
        return ParentObject.GetSource();
    }

    /// <summary>
    ///     Sets the source of the module
    /// </summary>
    private void SetSource(string newValue)
    {
        CallDomainSetter(val =>
        {
            // ReSharper disable once PossibleNullReferenceException
            ParentObject.SetSource(val);
        }, newValue);

        OnPropertyChanged(nameof(Source));
    }

    #endregion

    #region ProjectName

    /// <summary>
    ///     Gets the ProjectName of the module
    /// </summary>
    private string GetProjectName()
    {
        // ReSharper disable once PossibleNullReferenceException
        return ParentObject.GetProjectName();
    }

    /// <summary>
    ///     Sets the ProjectName of the module
    /// </summary>
    private void SetProjectName(string newValue)
    {
        CallDomainSetter(val =>
        {
            // ReSharper disable once PossibleNullReferenceException
            ParentObject.SetProjectName(val);
        }, newValue);

        OnPropertyChanged(nameof(ProjectName));
    }

    #endregion

    #region Board

    /// <summary>
    ///     Gets the board of the module
    /// </summary>
    private string GetBoard()
    {
        // ReSharper disable once PossibleNullReferenceException
        return ParentObject.GetBoard();
    }

    /// <summary>
    ///     Sets the board of the module
    /// </summary>
    private void SetBoard(string newValue)
    {
        CallDomainSetter(val =>
        {
            // ReSharper disable once PossibleNullReferenceException
            ParentObject.SetBoard(val);
        }, newValue);

        OnPropertyChanged(nameof(Board));
    }

    #endregion

    #region Width

    /// <summary>
    ///     The preferred width of the module
    /// </summary>
    private double GetWidth()
    {
        // ReSharper disable once PossibleNullReferenceException
        return ParentObject.GetWidth();
    }

    /// <summary>
    ///     Sets the preferred width of the module
    /// </summary>
    private void SetWidth(double newValue)
    {
        CallDomainSetter(val =>
        {
            // ReSharper disable once PossibleNullReferenceException
            ParentObject.SetWidth(val);
        }, newValue);

        OnPropertyChanged(nameof(Width));
    }

    #endregion

    #region Height

    /// <summary>
    ///     The height of the module
    /// </summary>
    private double GetHeight()
    {
        // ReSharper disable once PossibleNullReferenceException
        return ParentObject.GetHeight();
    }

    /// <summary>
    ///     Sets the height of the module
    /// </summary>
    private void SetHeight(double newValue)
    {
        CallDomainSetter(val =>
        {
            // ReSharper disable once PossibleNullReferenceException
            ParentObject.SetHeight(val);
        }, newValue);

        OnPropertyChanged(nameof(Height));
    }

    #endregion

    #region LineStyle
    
    /// <summary>
    ///     Gets the border line style
    /// </summary>
    private LineStyle GetLineStyle()
    {
        // ReSharper disable once PossibleNullReferenceException
        return ParentObject.GetLineStyle();
    }

    /// <summary>
    ///     Sets the border line style
    /// </summary>
    private void SetLineStyle(LineStyle newValue)
    {
        CallDomainSetter(val =>
        {
            // ReSharper disable once PossibleNullReferenceException
            ParentObject.SetLineStyle(val);
        }, newValue);

        OnPropertyChanged(nameof(LineStyle));
    }

    #endregion

    #region FillStyle

    /// <summary>
    ///     The module fill style
    /// </summary>
    private FillStyle GetFillStyle()
    {
        // ReSharper disable once PossibleNullReferenceException
        return ParentObject.GetFillStyle();
    }

    /// <summary>
    ///     Sets the module fill style
    /// </summary>
    private void SetFillStyle(FillStyle newValue)
    {
        CallDomainSetter(val =>
        {
            // ReSharper disable once PossibleNullReferenceException
            ParentObject.SetFillStyle(val);
        }, newValue);

        OnPropertyChanged(nameof(FillStyle));
    }

    #endregion

    #region Revision

    /// <summary>
    ///     Gets the preferred revision of the module
    /// </summary>
    private AssemblyRevision GetRevision()
    {
        // ReSharper disable once PossibleNullReferenceException
        return ParentObject.GetRevision();
    }

    /// <summary>
    ///     Sets the preferred revision of the module
    /// </summary>
    private void SetRevision(AssemblyRevision newValue)
    {
        CallDomainSetter(val =>
        {
            // ReSharper disable once PossibleNullReferenceException
            ParentObject.SetRevision(val);
        }, newValue);

        OnPropertyChanged(nameof(Revision));
    }

    #endregion

    #region LineColor

    /// <summary>
    ///     Gets the border line color of the module.
    /// </summary>
    private uint GetLineColor()
    {
        // The getters in this class use ParentObject without a null check, so reading them needs a
        // module parent.
        return ParentObject.GetLineColor();
    }

    /// <summary>
    ///     Sets the border line color of the module.
    /// </summary>
    private void SetLineColor(uint newValue)
    {
        CallDomainSetter(val =>
        {
            // ReSharper disable once PossibleNullReferenceException
            ParentObject.SetLineColor(val);
        }, newValue);

        OnPropertyChanged(nameof(LineColor));
    }

    #endregion

    #region DashPatternPresetId

    /// <summary>
    ///     Gets the border line DashPatternPresetId of the module.
    /// </summary>
    private object GetDashPatternPresetId()
    {
        return ParentObject.GetDashPatternPresetId();
    }

    /// <summary>
    ///     Sets the border line DashPatternPresetId of the module.
    /// </summary>
    private void SetDashPatternPresetId(object newValue)
    {
        CallDomainSetter(val =>
        {
            // The preset id is passed to the domain as an untyped object.
            ParentObject.SetDashPatternPresetId(val);
        }, newValue);

        OnPropertyChanged(nameof(DashPatternPresetId));
    }
    
    #endregion
    
    #region ThicknessPresetId

    /// <summary>
    ///     Gets the line ThicknessPresetId of the module.
    /// </summary>
    private object GetThicknessPresetId()
    {
        return ParentObject.GetThicknessPresetId();
    }

    /// <summary>
    ///     Sets the line ThicknessPresetId of the module.
    /// </summary>
    private void SetThicknessPresetId(object newValue)
    {
        CallDomainSetter(val =>
        {
            ParentObject.SetThicknessPresetId(val);
        }, newValue);

        OnPropertyChanged(nameof(ThicknessPresetId));
    }
    
    #endregion ThicknessPresetId
    
    #endregion
}
