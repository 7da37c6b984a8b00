/*
 * Backs the property panel for PCB design views. Public properties read and write the selected
 * data objects by property name through the base class, and each setter is wrapped in its own flag
 * that drops re-entrant writes. The Layers collection is loaded once and cached, and each
 * wrapper's visibility event pushes the visible set to the first data object. ResetLayers
 * unsubscribes and drops that cache on reload or after showing or hiding all layers. Two commands
 * pick a document path with a file dialog and start graphical viewport definition; the second is
 * enabled only for a single view tied to this document or to the matching path.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Views;
using DevExpress.Mvvm.Native;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbDesignViewViewModel : BasePcbViewModel
    {
        #region BaseViewModel

        /// <summary>
        /// A fresh list is built on every call, so a caller may change it without affecting later
        /// calls.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>
            {
                typeof(LocationBehavior),
                typeof(PcbDesignViewBehavior)
            };
        }

        #endregion
        
        #region Commands

        /// <summary>
        /// Backing field for the lazily created command. The ?? in the getter builds the command on
        /// first read and returns the same instance afterwards, so bindings keep one command
        /// object.
        /// </summary>
        private ICommand selectPcbDocumentCommand;
        public ICommand SelectPcbDocumentCommand
        {
            get
            {
                return selectPcbDocumentCommand ?? (selectPcbDocumentCommand = new SimpleCommand(SelectPcbDocument));
            }
        }

        /// <summary>
        /// Created lazily like the select command. The RelayCommand asks CanDefineViewPort whether
        /// it may run and calls DefineViewPort when it does.
        /// </summary>
        private ICommand defineViewPortCommand;
        public ICommand DefineViewPortCommand
        {
            get
            {
                return defineViewPortCommand ?? (defineViewPortCommand = new RelayCommand<object>(DefineViewPort, CanDefineViewPort));
            }
        }

        /// <summary>
        /// Shows a WinForms open-file dialog filtered to .PCBDoc files, with an all-files fallback,
        /// and RestoreDirectory puts the current directory back after the dialog closes. Only OK
        /// assigns DocumentPath, which runs its guarded setter and writes the path to the data
        /// objects. Cancel leaves everything unchanged.
        /// </summary>
        private void SelectPcbDocument()
        {
            var dlg = new System.Windows.Forms.OpenFileDialog
            {
                Filter = @"PCB Document files (*.PCBDoc)|*.PCBDoc|All files (*.*)|*.*",
                RestoreDirectory = true
            };
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                DocumentPath = dlg.FileName;
            }
        }

        /// <summary>
        /// The command parameter is ignored, and with no first data object the answer is false.
        /// Because &amp;&amp; binds tighter than ||, the rest reads: at most one object, and either
        /// Source is ThisDocument, or there is no child board and DocumentPath equals the view's
        /// path ignoring case. Example: one view with Source not ThisDocument, no child board, and
        /// paths "Board.PCBDoc" and "board.pcbdoc" gives true. Selecting a second view makes it
        /// false.
        /// </summary>
        private bool CanDefineViewPort(object obj)
        {
            var designView = DataObjects?.FirstOrDefault();
            if (designView == null)
            {
                return false;
            }
            // The graphical definition of a view port works on one item at a time and only if a view is attached to a pcd document (not to a child board file)
            return DataObjects?.Count() <= 1 &&
                   (designView.Source == PcbDesignViewSource.ThisDocument || !designView.HasChildBoard &&
                    string.Equals(DocumentPath, designView.DocumentPath, StringComparison.OrdinalIgnoreCase));
                    
        }

        /// <summary>
        /// Acts on the first data object only, which matches CanDefineViewPort allowing at most
        /// one. A null DataObjects returns early, and the ?. skips an empty selection.
        /// </summary>
        private void DefineViewPort(object obj)
        {
            if (DataObjects == null)
            {
                return;
            }

            DataObjects.FirstOrDefault()?.DefineViewportRectGraphically();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Cache for Layers. Null means not yet loaded or discarded by ResetLayers, and while it is
        /// set, every wrapper in it has OnLayerVisibleChanged subscribed.
        /// </summary>
        private ViewModelWrapperCollection<PcbLayerViewPortWrapper> layers;
        [HiddenForMultiselection]
        public ViewModelWrapperCollection<PcbLayerViewPortWrapper> Layers
        {
            get
            {
                return GetLayers();
            }
        }

        /// <summary>
        /// Reading returns true when every layer is visible, and also when the collection is empty.
        /// Writing sets all layers at once and then notifies, so the checkbox re-reads a value
        /// computed from the freshly reloaded layers.
        /// </summary>
        public bool AreAllLayersVisible
        {
            get
            {
                // All, not Any: the checkbox reads as checked only when every layer is visible.
                return Layers.All(l => l.IsVisible);
            }
            set
            {
                SetVisibleToAllLayers(value);
                OnPropertyChanged(nameof(AreAllLayersVisible));
            }
        }

        #endregion

        #region BasePcbViewModel

        /// <summary>
        /// ResetLayers runs before the base reload, so the old wrappers are already unsubscribed
        /// and the next read of Layers loads new ones.
        /// </summary>
        protected override void OnReload()
        {
            // this discards all cached wrapper objects
            ResetLayers();
            base.OnReload();
        }

        #endregion

        #region Data Model Getters and Setters

        /// <summary>
        /// Handlers are detached before Clear so the old wrappers stop calling back into this view
        /// model. Then the field is nulled and Layers is notified, so the view reads it again and
        /// GetLayers rebuilds the cache. With a null cache the ?. calls do nothing and only the
        /// notification is raised.
        /// </summary>
        private void ResetLayers()
        {
            layers?.ForEach(l => l.OnVisibleChanged -= OnLayerVisibleChanged);
            layers?.Clear();
            layers = null;
            OnPropertyChanged(nameof(Layers));
        }

        /// <summary>
        /// Returns the cached collection when present. Otherwise it reads the collection by the
        /// name Layers, casts it and subscribes each wrapper's visibility event. A null result
        /// passes the cast and stays uncached, so the next read tries again.
        /// </summary>
        private ViewModelWrapperCollection<PcbLayerViewPortWrapper> GetLayers()
        {
            if (layers != null)
            {
                return layers;
            }
            layers = (ViewModelWrapperCollection<PcbLayerViewPortWrapper>)GetDataObjectPropertyValue(nameof(Layers));
            layers?.ForEach(l => l.OnVisibleChanged += OnLayerVisibleChanged);
            return layers;
        }

        /// <summary>
        /// Raised by any one layer wrapper. It hands a deferred Where query over the current Layers
        /// to the first data object only, so the visible set is computed when SetVisibleLayers
        /// enumerates it, not here.
        /// </summary>
        private void OnLayerVisibleChanged(object sender, EventArgs e)
        {
            var designView = DataObjects.FirstOrDefault();
            if (designView == null)
            {
                return;
            }

            designView.SetVisibleLayers(Layers.Where(l => l.IsVisible));
        }

        /// <summary>
        /// True passes the whole Layers collection and false passes null, both to the first data
        /// object only. The cache is then reset, so the next read of Layers loads wrappers from the
        /// data object again instead of reusing the ones held before the change.
        /// </summary>
        private void SetVisibleToAllLayers(bool visible)
        {
            var designView = DataObjects.FirstOrDefault();
            if (designView == null)
            {
                return;
            }

            designView.SetVisibleLayers(visible ? Layers : null);
            ResetLayers();
        }


        /// <summary>
        /// The base handler runs first, then the placing rule looks only at the first data object.
        /// A child board name that is null or "" counts as none; a name made of spaces does not.
        /// </summary>
        protected override void OnDataObjectsChanged()
        {
            base.OnDataObjectsChanged();
            // While placing, a view with no child board file name is switched to the ThisDocument
            // source.
            if (IsPlacing)
            {
                // View port type is set to 'based on layout' only when the path refers to the current PCD layout file
                var designView = DataObjects?.FirstOrDefault();
                if (designView != null && string.IsNullOrEmpty(designView.GetChildBoardFileName()))
                {
                    designView.Source = PcbDesignViewSource.ThisDocument;
                }
            }
        }

        #endregion

        [ViewGeneratorIgnore]
        public override Type DataObjectType
        {
            get
            {
                return typeof(PcbDesignViewDataObject);
            }
        }

        /// <summary>
        /// Typed view of the base DataObjectsInternal. The setter skips notification when the same
        /// collection reference is assigned again. The getter casts lazily, so a wrong element type
        /// throws only on enumeration.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<PcbDesignViewDataObject> DataObjects
        {
            get => DataObjectsInternal?.Cast<PcbDesignViewDataObject>();
            set
            {
                if (DataObjectsInternal == value)
                {
                    return;
                }

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName
        {
            get
            {
                return "Design View";
            }
        }

        /// <summary>
        /// Returns the name DocumentPath, so the path is the property named for default focus.
        /// </summary>
        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName
        {
            get
            {
                return nameof(DocumentPath);
            }
        }

        /// <summary>
        /// Re-entrancy guard for Locked. While SetLocked runs, including its change notification
        /// and any handler reacting to it, a nested write to Locked is dropped instead of
        /// recursing. The finally clears the flag even when the write throws, so later edits still
        /// go through.
        /// </summary>
        private bool supressLocked = false;

        public bool Locked
        {
            get
            {
                return GetLocked();
            }
            set
            {
                if (!supressLocked)
                {
                    try
                    {
                        supressLocked = true;
                        SetLocked(value);
                    }
                    finally
                    {
                        supressLocked = false;
                    }
                }
            }
        }
        /// <summary>
        /// Same guard pattern for X. Each property has its own flag, so setting Y from inside an X
        /// change still goes through.
        /// </summary>
        private bool supressX = false;

        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> X
        {
            get
            {
                return GetX();
            }
            set
            {
                if (!supressX)
                {
                    try
                    {
                        supressX = true;
                        SetX(value);
                    }
                    finally
                    {
                        supressX = false;
                    }
                }
            }
        }
        private bool supressY = false;

        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> Y
        {
            get
            {
                return GetY();
            }
            set
            {
                if (!supressY)
                {
                    try
                    {
                        supressY = true;
                        SetY(value);
                    }
                    finally
                    {
                        supressY = false;
                    }
                }
            }
        }
        /// <summary>
        /// A nested write to Source during SetSource is ignored, while writes to other properties
        /// still pass.
        /// </summary>
        private bool supressSource = false;

        public PcbDesignViewSource Source
        {
            get
            {
                return GetSource();
            }
            set
            {
                if (!supressSource)
                {
                    try
                    {
                        supressSource = true;
                        SetSource(value);
                    }
                    finally
                    {
                        supressSource = false;
                    }
                }
            }
        }
        /// <summary>
        /// DocumentPath is also set by SelectPcbDocument, through this same guarded setter.
        /// </summary>
        private bool supressDocumentPath = false;

        public string DocumentPath
        {
            get
            {
                return GetDocumentPath();
            }
            set
            {
                if (!supressDocumentPath)
                {
                    try
                    {
                        supressDocumentPath = true;
                        SetDocumentPath(value);
                    }
                    finally
                    {
                        supressDocumentPath = false;
                    }
                }
            }
        }
        private bool supressMirrored = false;

        public bool Mirrored
        {
            get
            {
                return GetMirrored();
            }
            set
            {
                if (!supressMirrored)
                {
                    try
                    {
                        supressMirrored = true;
                        SetMirrored(value);
                    }
                    finally
                    {
                        supressMirrored = false;
                    }
                }
            }
        }
        private bool supressScale = false;

        /// <summary>
        /// Scale is a plain double rather than a SmartNumericValue, shown through
        /// ScaleValueConverter. It reads 0 with no data objects.
        /// </summary>
        [ConverterType("ScaleValueConverter")]
        public double Scale
        {
            get
            {
                return GetScale();
            }
            set
            {
                if (!supressScale)
                {
                    try
                    {
                        supressScale = true;
                        SetScale(value);
                    }
                    finally
                    {
                        supressScale = false;
                    }
                }
            }
        }
        private bool supressViewportTitle = false;

        public string ViewportTitle
        {
            get
            {
                return GetViewportTitle();
            }
            set
            {
                if (!supressViewportTitle)
                {
                    try
                    {
                        supressViewportTitle = true;
                        SetViewportTitle(value);
                    }
                    finally
                    {
                        supressViewportTitle = false;
                    }
                }
            }
        }
        private bool supressTitleFontName = false;

        public FontNameWrapper TitleFontName
        {
            get
            {
                return GetTitleFontName();
            }
            set
            {
                if (!supressTitleFontName)
                {
                    try
                    {
                        supressTitleFontName = true;
                        SetTitleFontName(value);
                    }
                    finally
                    {
                        supressTitleFontName = false;
                    }
                }
            }
        }
        private bool supressTitleFontColor = false;

        /// <summary>
        /// The colour is kept as a raw uint and reads 0 when nothing is selected.
        /// </summary>
        public uint TitleFontColor
        {
            get
            {
                return GetTitleFontColor();
            }
            set
            {
                if (!supressTitleFontColor)
                {
                    try
                    {
                        supressTitleFontColor = true;
                        SetTitleFontColor(value);
                    }
                    finally
                    {
                        supressTitleFontColor = false;
                    }
                }
            }
        }
        private bool supressTextHeight = false;

        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> TextHeight
        {
            get
            {
                return GetTextHeight();
            }
            set
            {
                if (!supressTextHeight)
                {
                    try
                    {
                        supressTextHeight = true;
                        SetTextHeight(value);
                    }
                    finally
                    {
                        supressTextHeight = false;
                    }
                }
            }
        }
        private bool supressAreaX = false;

        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> AreaX
        {
            get
            {
                return GetAreaX();
            }
            set
            {
                if (!supressAreaX)
                {
                    try
                    {
                        supressAreaX = true;
                        SetAreaX(value);
                    }
                    finally
                    {
                        supressAreaX = false;
                    }
                }
            }
        }
        private bool supressAreaY = false;

        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> AreaY
        {
            get
            {
                return GetAreaY();
            }
            set
            {
                if (!supressAreaY)
                {
                    try
                    {
                        supressAreaY = true;
                        SetAreaY(value);
                    }
                    finally
                    {
                        supressAreaY = false;
                    }
                }
            }
        }
        private bool supressAreaWidth = false;

        /// <summary>
        /// AreaX, AreaY, AreaWidth and AreaHeight are separate properties written one at a time, so
        /// setting all four gives four writes and four notifications.
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> AreaWidth
        {
            get
            {
                return GetAreaWidth();
            }
            set
            {
                if (!supressAreaWidth)
                {
                    try
                    {
                        supressAreaWidth = true;
                        SetAreaWidth(value);
                    }
                    finally
                    {
                        supressAreaWidth = false;
                    }
                }
            }
        }
        private bool supressAreaHeight = false;

        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> AreaHeight
        {
            get
            {
                return GetAreaHeight();
            }
            set
            {
                if (!supressAreaHeight)
                {
                    try
                    {
                        supressAreaHeight = true;
                        SetAreaHeight(value);
                    }
                    finally
                    {
                        supressAreaHeight = false;
                    }
                }
            }
        }

        #region Data Model Getters and Setters

        /// <summary>
        /// Getters return a fixed value when DataObjectsInternal is null: false for the bools, null
        /// for strings, wrappers and SmartNumericValue, 0 for Scale and TitleFontColor, and
        /// ThisDocument for Source. Otherwise the value read by name is unboxed, so it must be
        /// stored as exactly bool.
        /// </summary>
        private bool GetLocked()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }
            return (bool)GetDataObjectPropertyValue(nameof(Locked));
        }

        /// <summary>
        /// Setters write first and notify second, so a listener that reads Locked in response
        /// already gets the new value through GetLocked. The notification is raised on every call,
        /// even when the value did not change.
        /// </summary>
        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Locked), newValue);
            OnPropertyChanged(nameof(Locked));
        }

        /// <summary>
        /// The value must be a boxed int, and a boxed long would throw here even if it fits. It is
        /// then converted to SmartNumericValue&lt;int&gt; on return.
        /// </summary>
        private SmartNumericValue<int> GetX()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }
            return (int)GetDataObjectPropertyValue(nameof(X));
        }

        private void SetX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(X), newValue);
            OnPropertyChanged(nameof(X));
        }

        private SmartNumericValue<int> GetY()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }
            return (int)GetDataObjectPropertyValue(nameof(Y));
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Y), newValue);
            OnPropertyChanged(nameof(Y));
        }

        private PcbDesignViewSource GetSource()
        {
            if (DataObjectsInternal == null)
            {
                // With no data objects the default shown is ThisDocument, the same source placement
                // switches to.
                return PcbDesignViewSource.ThisDocument;
            }
            // Unboxing to an enum accepts a boxed PcbDesignViewSource or a boxed value of its
            // underlying integer type.
            return (PcbDesignViewSource)GetDataObjectPropertyValue(nameof(Source));
        }

        private void SetSource(PcbDesignViewSource newValue)
        {
            SetDataObjectPropertyValue(nameof(Source), newValue);
            OnPropertyChanged(nameof(Source));
        }

        /// <summary>
        /// Null when nothing is selected. CanDefineViewPort compares this value with the first
        /// view's own DocumentPath, ignoring case.
        /// </summary>
        private string GetDocumentPath()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }
            return (string)GetDataObjectPropertyValue(nameof(DocumentPath));
        }

        private void SetDocumentPath(string newValue)
        {
            SetDataObjectPropertyValue(nameof(DocumentPath), newValue);
            OnPropertyChanged(nameof(DocumentPath));
        }

        private bool GetMirrored()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }
            return (bool)GetDataObjectPropertyValue(nameof(Mirrored));
        }

        private void SetMirrored(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Mirrored), newValue);
            OnPropertyChanged(nameof(Mirrored));
        }

        /// <summary>
        /// A 0 from here can come from an empty selection rather than a stored scale.
        /// </summary>
        private double GetScale()
        {
            if (DataObjectsInternal == null)
            {
                return 0;
            }
            return (double)GetDataObjectPropertyValue(nameof(Scale));
        }

        private void SetScale(double newValue)
        {
            SetDataObjectPropertyValue(nameof(Scale), newValue);
            OnPropertyChanged(nameof(Scale));
        }

        private string GetViewportTitle()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }
            return (string)GetDataObjectPropertyValue(nameof(ViewportTitle));
        }

        private void SetViewportTitle(string newValue)
        {
            SetDataObjectPropertyValue(nameof(ViewportTitle), newValue);
            OnPropertyChanged(nameof(ViewportTitle));
        }

        /// <summary>
        /// The font name arrives already wrapped. It is null when nothing is selected or when the
        /// stored value is null, since the reference cast lets null through.
        /// </summary>
        private FontNameWrapper GetTitleFontName()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }
            return (FontNameWrapper)GetDataObjectPropertyValue(nameof(TitleFontName));
        }

        private void SetTitleFontName(FontNameWrapper newValue)
        {
            SetDataObjectPropertyValue(nameof(TitleFontName), newValue);
            OnPropertyChanged(nameof(TitleFontName));
        }

        private uint GetTitleFontColor()
        {
            if (DataObjectsInternal == null)
            {
                return 0;
            }
            return (uint)GetDataObjectPropertyValue(nameof(TitleFontColor));
        }

        private void SetTitleFontColor(uint newValue)
        {
            SetDataObjectPropertyValue(nameof(TitleFontColor), newValue);
            OnPropertyChanged(nameof(TitleFontColor));
        }

        /// <summary>
        /// Same unboxing rule as X: the stored value must be a boxed int.
        /// </summary>
        private SmartNumericValue<int> GetTextHeight()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }
            return (int)GetDataObjectPropertyValue(nameof(TextHeight));
        }

        private void SetTextHeight(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(TextHeight), newValue);
            OnPropertyChanged(nameof(TextHeight));
        }

        private SmartNumericValue<int> GetAreaX()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }
            return (int)GetDataObjectPropertyValue(nameof(AreaX));
        }

        private void SetAreaX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(AreaX), newValue);
            OnPropertyChanged(nameof(AreaX));
        }

        private SmartNumericValue<int> GetAreaY()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }
            return (int)GetDataObjectPropertyValue(nameof(AreaY));
        }


        /// <summary>
        /// Like the other area setters, this writes through SetDataObjectPropertyValue and then
        /// notifies only AreaY, not the other area values.
        /// </summary>
        private void SetAreaY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(AreaY), newValue);
            OnPropertyChanged(nameof(AreaY));
        }

        private SmartNumericValue<int> GetAreaWidth()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }
            return (int)GetDataObjectPropertyValue(nameof(AreaWidth));
        }

        private void SetAreaWidth(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(AreaWidth), newValue);
            OnPropertyChanged(nameof(AreaWidth));
        }

        private SmartNumericValue<int> GetAreaHeight()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }
            return (int)GetDataObjectPropertyValue(nameof(AreaHeight));
        }

        /// <summary>
        /// Last area setter. It notifies AreaHeight only, after the value is written, so a listener
        /// that reads it gets the new height.
        /// </summary>
        private void SetAreaHeight(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(AreaHeight), newValue);
            OnPropertyChanged(nameof(AreaHeight));
        }

        #endregion
    }
}
