/*
 * Presents a virtual module drawing object to the property view: its size, line and fill styling,
 * a title with font and position, linked components and entries. Most properties read from the
 * wrapped IVirtualModuleDrawingObject or its title source, then write through CallDomainSetter
 * followed by a change notification. The title position is held as one Position value, and the X,
 * Y and autoposition properties each rebuild it through PositionService. Linked components can be
 * added, deleted and batch-updated to their latest revision through the parent.
 */
using Melnotro.Edp.Interfaces.Extenstions;
using Rt_SystemDesign;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel
{
    #region Usings
    using Melnotro.Designer.InteractiveProperties.Contracts;
    using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;
    using global::InteractiveProperties.Providers.SD.DataModel.Helpers;
    using global::InteractiveProperties.Providers.SD.DataModel.Services;
    using global::InteractiveProperties.Providers.SD.DataModel.Wrappers;
    using System.Collections.Generic;
    using System.Linq;

    #endregion
    public class SdVirtualModuleDataObject : SdParametrizedDataObject
    {
        #region Private fields
        /// <summary>
        /// Fetched from the parent on first use and cached. If there is no parent or it returns
        /// null, every later access asks again.
        /// </summary>
        private ILinkedPropertySource titleSource;
        /// <summary>
        /// Cached font wrapper for the title text, filled by CommentFont.
        /// </summary>
        private SdFontWrapper commentFont;
        #endregion

        #region Public properties

        public ILinkedPropertySource TitleSource => titleSource ??
                                                    (titleSource = ParentObject?.GetTitle());

        /// <summary>
        /// Each read builds a new collection of new wrappers, so two reads never return the same
        /// instance.
        /// </summary>
        public ViewModelWrapperCollection<SdLinkedComponentWrapper> LinkedComponents => GetLinkedComponents();

        public ViewModelWrapperCollection<SdEntryWrapper> Entries => GetEntries();
        #endregion

        #region Private methods

        private ViewModelWrapperCollection<SdLinkedComponentWrapper> GetLinkedComponents()
        {
            // With no parent, CollectionHelper.Empty supplies an empty sequence, so the result is
            // an empty collection rather than null.
            var result = new ViewModelWrapperCollection<SdLinkedComponentWrapper>(this);
            (ParentObject?.GetLinkedComponents() ?? CollectionHelper.Empty<ILinkedComponentDrawingObject>()).ForEach(linkedComponent =>
            {
                result.Add(new SdLinkedComponentWrapper(linkedComponent));
            });
            return result;
        }

        private ViewModelWrapperCollection<SdEntryWrapper> GetEntries()
        {
            var result = new ViewModelWrapperCollection<SdEntryWrapper>(this);
            // Same shape as GetLinkedComponents: one SdEntryWrapper per entry, and an empty
            // collection when there is no parent.
            foreach (IDrawingObjectEntry entry in ParentObject?.GetEntries() ?? CollectionHelper.Empty<IDrawingObjectEntry>())
            {
                var entryWrapper = new SdEntryWrapper(entry);
                result.Add(entryWrapper);
            }

            return result;
        }
        #endregion
        #region PropertyGetter-Setters
        public double ModuleTitlePositionX
        {
            get => ModuleTitlePosition.X;
            set
            {
                // Exact double comparison: setting 12.5 when X is already 12.5 returns without
                // writing or notifying. ModuleTitlePosition is read from the title source again on
                // each access.
                if(ModuleTitlePosition.X == value) return;

                // Only X is passed, with null for the Y and autoposition arguments. The assignment
                // goes through SetModuleTitlePosition, which raises its own ModuleTitlePosition
                // notification before this one.
                ModuleTitlePosition = PositionService.GetChangedPosition(ModuleTitlePosition, value, null, null);
                OnPropertyChanged(nameof(ModuleTitlePositionX));
            }
        }

        public double ModuleTitlePositionY
        {
            get => ModuleTitlePosition.Y;
            set
            {
                if (ModuleTitlePosition.Y == value) return;

                // As for X, except that only the second argument carries a value.
                ModuleTitlePosition = PositionService.GetChangedPosition(ModuleTitlePosition, null, value, null);
                OnPropertyChanged(nameof(ModuleTitlePositionY));
            }
        }

        public bool ModuleTitleAutoposition
        {
            get => ModuleTitlePosition.Autoposition;
            set
            {
                if(ModuleTitlePosition.Autoposition == value) return;

                // Here only the third argument is set, carrying the new autoposition flag.
                ModuleTitlePosition = PositionService.GetChangedPosition(ModuleTitlePosition, null, null, value);
                OnPropertyChanged(nameof(ModuleTitleAutoposition));
            }
        }

        public LineStyleSettings GetLineStyleSettings()
        {
            // Returns a default-constructed LineStyleSettings when there is no parent or the
            // parent returns null, so callers always get an object.
            return ParentObject?.GetLineStyleSettings() ?? new LineStyleSettings();
        }

        /// <summary>
        /// Null while there is no title source. Otherwise the title's primitive font is wrapped
        /// once, and the cached wrapper is reused on later reads.
        /// </summary>
        public SdFontWrapper CommentFont => TitleSource == null ? null : 
                                                      commentFont ?? (commentFont = new SdFontWrapper(TitleSource.GetPrimitiveFont()));

        public void AddLinkedComponent()
        {
            // Does nothing when no parent is attached. No change notification is raised here;
            // LinkedComponents rebuilds its list only when it is read again.
            ParentObject?.AddLinkedComponent();
        }

        public void DeleteLinkedComponents(SdLinkedComponentWrapper[] selectedLinkedComponents)
        {
            // Expects a non-null array. Each wrapper's WrappedObject is cast with 'as' and handed
            // to the parent, one removal call per item.
            foreach (var linkedComponent in selectedLinkedComponents)
            {
                ParentObject?.RemoveLinkedComponent(linkedComponent.WrappedObject as ILinkedComponentDrawingObject);
            }
        }

        public void UpdateLinkedComponentsToLatestRevision()
        {
            var toUpdate = new List<ILinkedComponentDrawingObject>();
            // Only managed wrappers that are not unavailable are tried. For example, take three
            // managed items where one is unavailable and another fails its update: only the
            // remaining one reaches the parent.
            foreach (SdLinkedComponentWrapper linkedComponent in LinkedComponents.Where(linkedComponent => linkedComponent.IsManaged && !linkedComponent.IsUnavailable))
            {
                // Each wrapper first updates itself to the vault item revision, and only the
                // successful ones are collected.
                var updateSuccessful = linkedComponent.UpdateToVaultItemRevision();
                if (updateSuccessful)
                    toUpdate.Add((ILinkedComponentDrawingObject)linkedComponent.WrappedObject);
            }

            // The parent is called once with the whole batch, and only when at least one update
            // succeeded. With no parent, LinkedComponents is empty, so this call is not reached.
            if (toUpdate.Any())
                ParentObject.UpdateLinkedComponents(toUpdate);
        }

        #endregion
        /// <summary>
        /// Leaves the parent unset. Members that use the null-conditional operator then give null
        /// or empty values, while the title, size and styling accessors dereference their source
        /// directly.
        /// </summary>
        public SdVirtualModuleDataObject()
        {
        }

        public SdVirtualModuleDataObject(IVirtualModuleDrawingObject parentObject, IDataObjectHelper DataObjectHelper) : base(parentObject, DataObjectHelper)
        {
        }

        /// <summary>
        /// Reinterprets the base parent with 'as', yielding null for any other object type.
        /// </summary>
        protected IVirtualModuleDrawingObject ParentObject => base.ParentObject as IVirtualModuleDrawingObject;

        /// <summary>
        /// Fixed type number 18 for virtual modules.
        /// </summary>
        public override int ObjectId => 18;

        public string ModuleTitle
        {
            get => GetModuleTitle();
            set => SetModuleTitle(value);
        }

        public bool ModuleTitleVisible
        {
            get => GetModuleTitleVisible();
            set => SetModuleTitleVisible(value);
        }

        public FontStyle ModuleTitleFontStyle
        {
            get => GetModuleTitleFontStyle();
            set => SetModuleTitleFontStyle(value);
        }

        /// <summary>
        /// Each read queries the title source again, and each write replaces the whole Position
        /// through SetModuleTitlePosition.
        /// </summary>
        public Position ModuleTitlePosition
        {
            get => GetModuleTitlePosition();
            set => SetModuleTitlePosition(value);
        }

        public bool ModuleTitleLockPropertyValue
        {
            get => GetModuleTitleLockPropertyValue();
            set => SetModuleTitleLockPropertyValue(value);
        }

        public bool ModuleTitleShowPropertyName
        {
            get => GetModuleTitleShowPropertyName();
            set => SetModuleTitleShowPropertyName(value);
        }

        public double Width
        {
            get => GetWidth();
            set => SetWidth(value);
        }

        public double Height
        {
            get => GetHeight();
            set => SetHeight(value);
        }

        public LineStyle LineStyle
        {
            get => GetLineStyle();
            set => SetLineStyle(value);
        }

        public FillStyle FillStyle
        {
            get => GetFillStyle();
            set => SetFillStyle(value);
        }

        public uint LineColor
        {
            get => GetLineColor();
            set => SetLineColor(value);
        }

        /// <summary>
        /// Preset ids are typed as object, so in their setters the generic argument of
        /// CallDomainSetter is inferred as object.
        /// </summary>
        public object DashPatternPresetId
        {
            get => GetDashPatternPresetId();
            set => SetDashPatternPresetId(value);
        }

        public object ThicknessPresetId
        {
            get => GetThicknessPresetId();
            set => SetThicknessPresetId(value);
        }

        /// <summary>
        /// Title accessors call TitleSource without null checks, so the parent must supply a title.
        /// CommentFont is the only title member that returns null instead.
        /// </summary>
        private string GetModuleTitle()
        {
            return TitleSource.GetValue();
        }

        private void SetModuleTitle(string newValue)
        {
            CallDomainSetter<string>(val => TitleSource.SetValue(val), newValue);
            OnPropertyChanged(nameof(ModuleTitle));
        }

        private bool GetModuleTitleVisible()
        {
            return TitleSource.GetVisible();
        }

        private void SetModuleTitleVisible(bool newValue)
        {
            CallDomainSetter<bool>(val => TitleSource.SetVisible(val), newValue);
            OnPropertyChanged(nameof(ModuleTitleVisible));
        }

        private FontStyle GetModuleTitleFontStyle()
        {
            return TitleSource.GetFontStyle();
        }

        private void SetModuleTitleFontStyle(FontStyle newValue)
        {
            CallDomainSetter<FontStyle>(val => TitleSource.SetFontStyle(val), newValue);
            OnPropertyChanged(nameof(ModuleTitleFontStyle));
        }

        private Position GetModuleTitlePosition()
        {
            return TitleSource.GetPosition();
        }

        /// <summary>
        /// Both the write and the notification happen here, even when the value is unchanged.
        /// Equality is checked only in the X, Y and autoposition setters.
        /// </summary>
        private void SetModuleTitlePosition(Position newValue)
        {
            CallDomainSetter<Position>(val => TitleSource.SetPosition(val), newValue);
            OnPropertyChanged(nameof(ModuleTitlePosition));
        }

        private bool GetModuleTitleLockPropertyValue()
        {
            return TitleSource.GetLockPropertyValue();
        }

        private void SetModuleTitleLockPropertyValue(bool newValue)
        {
            CallDomainSetter<bool>(val => TitleSource.SetLockPropertyValue(val), newValue);
            OnPropertyChanged(nameof(ModuleTitleLockPropertyValue));
        }

        private bool GetModuleTitleShowPropertyName()
        {
            return TitleSource.GetShowPropertyName();
        }

        private void SetModuleTitleShowPropertyName(bool newValue)
        {
            CallDomainSetter<bool>(val => TitleSource.SetShowPropertyName(val), newValue);
            OnPropertyChanged(nameof(ModuleTitleShowPropertyName));
        }

        private double GetWidth()
        {
            return ParentObject.GetWidth();
        }

        /// <summary>
        /// Size and styling setters use the same write-then-notify pattern and notify even when the
        /// value is unchanged, unlike the title position setters.
        /// </summary>
        private void SetWidth(double newValue)
        {
            CallDomainSetter<double>(val => ParentObject.SetWidth(val), newValue);
            OnPropertyChanged(nameof(Width));
        }

        private double GetHeight()
        {
            return ParentObject.GetHeight();
        }

        private void SetHeight(double newValue)
        {
            CallDomainSetter<double>(val => ParentObject.SetHeight(val), newValue);
            OnPropertyChanged(nameof(Height));
        }

        private LineStyle GetLineStyle()
        {
            return ParentObject.GetLineStyle();
        }

        private void SetLineStyle(LineStyle newValue)
        {
            CallDomainSetter<LineStyle>(val => ParentObject.SetLineStyle(val), newValue);
            OnPropertyChanged(nameof(LineStyle));
        }

        private FillStyle GetFillStyle()
        {
            return ParentObject.GetFillStyle();
        }

        private void SetFillStyle(FillStyle newValue)
        {
            CallDomainSetter<FillStyle>(val => ParentObject.SetFillStyle(val), newValue);
            OnPropertyChanged(nameof(FillStyle));
        }

        private uint GetLineColor()
        {
            return ParentObject.GetLineColor();
        }

        private void SetLineColor(uint newValue)
        {
            CallDomainSetter<uint>(val => ParentObject.SetLineColor(val), newValue);
            OnPropertyChanged(nameof(LineColor));
        }

        private object GetDashPatternPresetId()
        {
            return ParentObject.GetDashPatternPresetId();
        }

        /// <summary>
        /// The value is passed on as object, with no type check at this level.
        /// </summary>
        private void SetDashPatternPresetId(object newValue)
        {
            CallDomainSetter(val => ParentObject.SetDashPatternPresetId(val), newValue);
            OnPropertyChanged(nameof(DashPatternPresetId));
        }

        private object GetThicknessPresetId()
        {
            return ParentObject.GetThicknessPresetId();
        }

        private void SetThicknessPresetId(object newValue)
        {
            CallDomainSetter(val => ParentObject.SetThicknessPresetId(val), newValue);
            OnPropertyChanged(nameof(ThicknessPresetId));
        }
    }
}
