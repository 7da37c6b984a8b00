/*
 * Exposes the properties of one or more embedded board array data objects to a property view. Most
 * properties are thin pass-throughs: a public property calls a private Get method that returns a
 * type default when no data objects are attached and otherwise reads by name through
 * GetDataObjectPropertyValue. A matching private Set method writes by name through
 * SetDataObjectPropertyValue and then raises a change notification. Each writable pass-through
 * guards its setter with its own flag, so a nested assignment to the same property while the first
 * is still running is dropped. The layer and parameter lists are fetched once and cached until
 * OnReload or a change to layer visibility clears them, and a command opens a file dialog whose
 * chosen path is routed through DocumentPath.
 */
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Forms;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{

    [WarmUp]
    public class PcbEmbeddedBoardArrayViewModel : BasePcbViewModel
    {
        #region Custom Properties
        public bool PcbEmbeddedBoardImage { get; set; }
        /// <summary>
        /// Builds a new one-element list on each call, naming LocationBehavior as the only
        /// associated behavior type.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes() => new List<Type>() { typeof(LocationBehavior) };
        #endregion Custom Properties

        #region Commands
        /// <summary>
        /// Stays null until SelectPcbDocumentCommand is first read, which is why the suspend and
        /// resume overrides check it before use.
        /// </summary>
        private RelayCommand selectPcbDocumentCommand;
        /// <summary>
        /// Passed to RelayCommand as the command's name when it is created.
        /// </summary>
        public const string SelectPcbDocumentCommandName = "SelectPcbDocumentCommand";
        public ICommand SelectPcbDocumentCommand
        {
            get
            {
                // Lazy creation on first read. The execute delegate ignores its parameter and
                // calls SelectPcbDocument, and the can-execute delegate returns true for any
                // parameter.
                if (selectPcbDocumentCommand == null)
                    selectPcbDocumentCommand = new RelayCommand(p => SelectPcbDocument(), p => true, SelectPcbDocumentCommandName, this);

                return selectPcbDocumentCommand;
            }
        }
        /// <summary>
        /// Suspends this class's own command only if it has been created, then lets the base class
        /// handle the rest; ResumeCommands below follows the same order.
        /// </summary>
        public override void SuspendCommands()
        {
            if (selectPcbDocumentCommand != null)
                selectPcbDocumentCommand.Suspend();
            base.SuspendCommands();
        }
        public override void ResumeCommands()
        {
            if (selectPcbDocumentCommand != null)
                selectPcbDocumentCommand.Resume();
            base.ResumeCommands();
        }
        private void SelectPcbDocument()
        {
            // Shows a modal file picker. Only an OK result changes anything: the chosen path is
            // assigned through the DocumentPath property, so it goes through that setter's guard,
            // reaches the data objects and raises a change notification. Cancelling leaves the
            // path as it was.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // Two filter entries, PCBDoc files first and all files second; the first entry is the
            // one selected when the dialog opens.
            openFileDialog.Filter = "PCB Document files (*.PCBDoc)|*.PCBDoc|All files (*.*)|*.*";
            // Puts the process's current directory back after the dialog closes, so browsing does
            // not change where later relative paths resolve.
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
                DocumentPath = openFileDialog.FileName;
        }
        #endregion Commands

        /// <summary>
        /// Reads only the first data object, so under multi-selection the other objects are not
        /// consulted. With no data objects, or a null list, the result is false.
        /// </summary>
        public bool IsChildBoard { get => DataObjects?.FirstOrDefault()?.IsChildBoard ?? false; }
        
        #region IDataObjectAffecter implementation
       /// <summary>
       /// Drops both cached lists before the base reload, so the next reads of EmbeddedBoardLayers
       /// and EmbeddedBoardParameters fetch fresh values from the data objects instead of returning
       /// lists from before the reload. This includes any reads made in response to the
       /// notifications at the end.
       /// </summary>
       protected override void OnReload()
        {
            embeddedBoardLayers = null;
            embeddedBoardParameters = null;
            base.OnReload();
            // IsChildBoard has no backing field and is recomputed on each read, so a notification
            // is all it needs to refresh.
            EmitPropertyChangedEvent(nameof(IsChildBoard));
            OnPropertyChanged("EmbeddedBoardLayers");
            OnPropertyChanged("EmbeddedBoardParameters");
        }
        #endregion
        
        #region Custom EmbeddedBoardParameters property
        /// <summary>
        /// Cache for EmbeddedBoardParameters; null means not yet fetched. Only OnReload clears it.
        /// </summary>
        private IEnumerable<PcbEmbeddedBoardParameterWrapper> embeddedBoardParameters;

        [HiddenForMultiselection, ViewGeneratorIgnore]
        public IEnumerable<PcbEmbeddedBoardParameterWrapper> EmbeddedBoardParameters
        {
            get
            {
                // With no data objects an empty sequence is returned and nothing is cached, so the
                // first read after data objects are attached fetches the real list.
                if (DataObjectsInternal == null)
                    return Enumerable.Empty<PcbEmbeddedBoardParameterWrapper>();
                // The object from GetDataObjectPropertyValue is cast to the wrapper sequence type,
                // so it must implement that interface or the cast throws InvalidCastException. A
                // null result is stored too, but because the cache test is for null, it is fetched
                // again on the next read.
                return embeddedBoardParameters ?? (embeddedBoardParameters = (IEnumerable<PcbEmbeddedBoardParameterWrapper>)GetDataObjectPropertyValue(nameof(EmbeddedBoardParameters)));
            }
        }
        #endregion Custom EmbeddedBoardParameters property

        #region Custom EmbeddedBoardLayers property
        /// <summary>
        /// Cache for EmbeddedBoardLayers; null means not yet fetched. Cleared by OnReload and by
        /// SetVisibleToAllLayers.
        /// </summary>
        private IEnumerable<PcbEmbeddedBoardLayerWrapper> embeddedBoardLayers;

        [HiddenForMultiselection, ViewGeneratorIgnore]
        public IEnumerable<PcbEmbeddedBoardLayerWrapper> EmbeddedBoardLayers
        {
            get
            {
                if (DataObjectsInternal == null)
                    return Enumerable.Empty<PcbEmbeddedBoardLayerWrapper>();
                // Same fetch-and-cache as EmbeddedBoardParameters.
                // AreAllEmbeddedBoardLayersEnabled reads this property twice per evaluation, and
                // the cache means both reads get the same list object.
                return embeddedBoardLayers ?? (embeddedBoardLayers = (IEnumerable<PcbEmbeddedBoardLayerWrapper>)GetDataObjectPropertyValue(nameof(EmbeddedBoardLayers)));
            }
        }
        #endregion Custom EmbeddedBoardLayers property

        #region Layer visibility
        /// <summary>
        /// Example: with two layers, one enabled and one disabled, the getter gives false. Setting
        /// true then makes every layer visible through the first data object and clears the layer
        /// cache, so the next read evaluates against a freshly fetched list.
        /// </summary>
        public bool AreAllEmbeddedBoardLayersEnabled
        {
            // This is true only when every layer is enabled, and false when the layer list is
            // empty.
            get => EmbeddedBoardLayers.Any() && EmbeddedBoardLayers.All(l => l.IsEnabled);
            set
            {
                // Layers are changed and the cache cleared before the notification, so anything
                // re-reading the property in response works with the refetched list.
                SetVisibleToAllLayers(value);
                OnPropertyChanged(nameof(AreAllEmbeddedBoardLayersEnabled));
            }
        }

        /// <summary>
        /// Applies the visibility to every layer in the current list through the first data object
        /// only. When there are no data objects the call is skipped, but the cache is still cleared
        /// and the change is still announced.
        /// </summary>
        private void SetVisibleToAllLayers(bool visible)
        {
            DataObjects?.FirstOrDefault()?.SetVisibleLayers(EmbeddedBoardLayers, visible);
            // The cached list holds states from before the change, so it is dropped and fetched
            // again on the next read.
            embeddedBoardLayers = null;
            OnPropertyChanged("EmbeddedBoardLayers");
        }
        #endregion

        #region IViewModel implementation
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbEmbeddedBoardArrayDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<PcbEmbeddedBoardArrayDataObject> DataObjects
        {
            // Cast is deferred: elements are converted as the sequence is enumerated, and one that
            // is not a PcbEmbeddedBoardArrayDataObject throws InvalidCastException at that point
            // rather than here. This returns null rather than an empty sequence when nothing is
            // attached, which is why the callers in this class use the null-conditional operator.
            get => DataObjectsInternal == null ? null : DataObjectsInternal.Cast<PcbEmbeddedBoardArrayDataObject>();
            set
            {
                // When the new value compares equal with ==, the setter returns without raising a
                // notification.
                if (DataObjectsInternal == value)
                    return;

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Embedded Board Array";
        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName => "DocumentPath";
        

        /// <summary>
        /// Every writable property below follows this pattern. The setter raises its own flag,
        /// calls the Set method, and clears the flag in finally, so an exception from the write
        /// cannot leave the property ignoring later assignments. While the flag is raised, a nested
        /// assignment to the same property, such as one made from a handler reacting to the change
        /// notification, is silently dropped.
        /// </summary>
        public bool Locked
        {
            get => GetLocked();
            set { if (!supressLocked) try { supressLocked = true; SetLocked(value); } finally { supressLocked = false; } }
        }
        
        public double Rotation
        {
            get => GetRotation();
            set { if (!supressRotation) try { supressRotation = true; SetRotation(value); } finally { supressRotation = false; } }
        }
        
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> X
        {
            get => GetX();
            set { if (!supressX) try { supressX = true; SetX(value); } finally { supressX = false; } }
        }
        
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> Y
        {
            get => GetY();
            set { if (!supressY) try { supressY = true; SetY(value); } finally { supressY = false; } }
        }
        
        public string DocumentPath
        {
            get => GetDocumentPath();
            set { if (!supressDocumentPath) try { supressDocumentPath = true; SetDocumentPath(value); } finally { supressDocumentPath = false; } }
        }
        
        public int RowCount
        {
            get => GetRowCount();
            set { if (!supressRowCount) try { supressRowCount = true; SetRowCount(value); } finally { supressRowCount = false; } }
        }
        
        public int ColCount
        {
            get => GetColCount();
            set { if (!supressColCount) try { supressColCount = true; SetColCount(value); } finally { supressColCount = false; } }
        }
        
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> RowSpacing
        {
            get => GetRowSpacing();
            set { if (!supressRowSpacing) try { supressRowSpacing = true; SetRowSpacing(value); } finally { supressRowSpacing = false; } }
        }
        
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> ColSpacing
        {
            get => GetColSpacing();
            set { if (!supressColSpacing) try { supressColSpacing = true; SetColSpacing(value); } finally { supressColSpacing = false; } }
        }
        
        public bool Mirrored
        {
            get => GetMirrored();
            set { if (!supressMirrored) try { supressMirrored = true; SetMirrored(value); } finally { supressMirrored = false; } }
        }
        
        public bool LinkedLocationToEmbeddedBoardOrigin
        {
            get => GetLinkedLocationToEmbeddedBoardOrigin();
            set { if (!supressLinkedLocationToEmbeddedBoardOrigin) try { supressLinkedLocationToEmbeddedBoardOrigin = true; SetLinkedLocationToEmbeddedBoardOrigin(value); } finally { supressLinkedLocationToEmbeddedBoardOrigin = false; } }
        }
        
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> RowMargin
        {
            get => GetRowMargin();
            set { if (!supressRowMargin) try { supressRowMargin = true; SetRowMargin(value); } finally { supressRowMargin = false; } }
        }
        
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> ColMargin
        {
            get => GetColMargin();
            set { if (!supressColMargin) try { supressColMargin = true; SetColMargin(value); } finally { supressColMargin = false; } }
        }
        
        /// <summary>
        /// Read-only, so unlike its neighbours it has no suppress flag and no Set method.
        /// </summary>
        public bool LayerStacksCompatible
        {
            get => GetLayerStacksCompatible();
        }
        
        public bool TransmitDrillTable
        {
            get => GetTransmitDrillTable();
            set { if (!supressTransmitDrillTable) try { supressTransmitDrillTable = true; SetTransmitDrillTable(value); } finally { supressTransmitDrillTable = false; } }
        }
        
        public bool TransmitLayerStackTable
        {
            get => GetTransmitLayerStackTable();
            set { if (!supressTransmitLayerStackTable) try { supressTransmitLayerStackTable = true; SetTransmitLayerStackTable(value); } finally { supressTransmitLayerStackTable = false; } }
        }
        
        public bool TransmitDimensions
        {
            get => GetTransmitDimensions();
            set { if (!supressTransmitDimensions) try { supressTransmitDimensions = true; SetTransmitDimensions(value); } finally { supressTransmitDimensions = false; } }
        }

        public bool TransmitBoardShape
        {
            get => GetTransmitBoardShape();
            set { if (!supressTransmitBoardShape) try { supressTransmitBoardShape = true; SetTransmitBoardShape(value); } finally { supressTransmitBoardShape = false; } }
        }

        #region Suppress Locked
        /// <summary>
        /// True only while a Locked assignment is in progress.
        /// </summary>
        private bool supressLocked = false;

        private bool GetLocked()
        {
            // No data objects attached: returns false without querying.
            if (DataObjectsInternal == null)
                return default(bool);

            // The boxed result is unboxed directly to bool; any other runtime type, or null,
            // throws.
            return (bool)GetDataObjectPropertyValue(nameof(Locked));
        }

        private void SetLocked(bool newValue)
        {
            // Notifies only after the write returns; if the write throws, no notification is
            // raised.
            SetDataObjectPropertyValue(nameof(Locked), newValue);
            OnPropertyChanged(nameof(Locked));
        }
        #endregion Suppress Locked
        #region Suppress Rotation
        private bool supressRotation = false;

        private double GetRotation()
        {
            // Returns 0.0 with no data objects. Otherwise the stored value must be a boxed double,
            // because unboxing a boxed int or float to double throws InvalidCastException.
            if (DataObjectsInternal == null)
                return default(double);

            return (double)GetDataObjectPropertyValue(nameof(Rotation));
        }

        private void SetRotation(double newValue)
        {
            SetDataObjectPropertyValue(nameof(Rotation), newValue);
            OnPropertyChanged(nameof(Rotation));
        }
        #endregion Suppress Rotation
        #region Suppress X
        private bool supressX = false;

        private SmartNumericValue<int> GetX()
        {
            if (DataObjectsInternal == null)
                return default(SmartNumericValue<int>);

            // Two-step conversion: the value is first unboxed to int, since unboxing must name the
            // exact stored type, and only then converted from int to SmartNumericValue<int>. A
            // null or non-int result throws at the unbox step.
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(X));
        }

        private void SetX(SmartNumericValue<int> newValue)
        {
            // The value is passed as SmartNumericValue<int> and not unwrapped to int, although the
            // getter expects a plain int back.
            SetDataObjectPropertyValue(nameof(X), newValue);
            OnPropertyChanged(nameof(X));
        }
        #endregion Suppress X
        #region Suppress Y
        private bool supressY = false;

        private SmartNumericValue<int> GetY()
        {
            // Same conversion as GetX; returns default(SmartNumericValue<int>) with no data
            // objects.
            if (DataObjectsInternal == null)
                return default(SmartNumericValue<int>);

            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Y));
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Y), newValue);
            OnPropertyChanged(nameof(Y));
        }
        #endregion Suppress Y
        #region Suppress DocumentPath
        private bool supressDocumentPath = false;

        private string GetDocumentPath()
        {
            // Returns null with no data objects; the cast to string also accepts a null result
            // from the data objects.
            if (DataObjectsInternal == null)
                return default(string);

            return (string)GetDataObjectPropertyValue(nameof(DocumentPath));
        }

        private void SetDocumentPath(string newValue)
        {
            // Reached both from direct edits of DocumentPath and from SelectPcbDocument, which
            // assigns the dialog result through the same property.
            SetDataObjectPropertyValue(nameof(DocumentPath), newValue);
            OnPropertyChanged(nameof(DocumentPath));
        }
        #endregion Suppress DocumentPath
        #region Suppress RowCount
        private bool supressRowCount = false;

        private int GetRowCount()
        {
            // Returns zero with no data objects attached.
            if (DataObjectsInternal == null)
                return default(int);

            return (int)GetDataObjectPropertyValue(nameof(RowCount));
        }

        private void SetRowCount(int newValue)
        {
            // No range check is done here; zero or a negative count is passed through unchanged.
            SetDataObjectPropertyValue(nameof(RowCount), newValue);
            OnPropertyChanged(nameof(RowCount));
        }
        #endregion Suppress RowCount
        #region Suppress ColCount
        private bool supressColCount = false;

        private int GetColCount()
        {
            if (DataObjectsInternal == null)
                return default(int);

            return (int)GetDataObjectPropertyValue(nameof(ColCount));
        }

        private void SetColCount(int newValue)
        {
            // Same as SetRowCount: no range check, and the notification follows the write.
            SetDataObjectPropertyValue(nameof(ColCount), newValue);
            OnPropertyChanged(nameof(ColCount));
        }
        #endregion Suppress ColCount
        #region Suppress RowSpacing
        private bool supressRowSpacing = false;

        private SmartNumericValue<int> GetRowSpacing()
        {
            if (DataObjectsInternal == null)
                return default(SmartNumericValue<int>);

            // Same unbox-to-int then convert steps as GetX, so the stored spacing must be a boxed
            // int.
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(RowSpacing));
        }

        private void SetRowSpacing(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(RowSpacing), newValue);
            OnPropertyChanged(nameof(RowSpacing));
        }
        #endregion Suppress RowSpacing
        #region Suppress ColSpacing
        private bool supressColSpacing = false;

        private SmartNumericValue<int> GetColSpacing()
        {
            if (DataObjectsInternal == null)
                return default(SmartNumericValue<int>);

            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(ColSpacing));
        }

        private void SetColSpacing(SmartNumericValue<int> newValue)
        {
            // Spacing and margin setters pass the SmartNumericValue<int> through unchanged, like
            // SetX.
            SetDataObjectPropertyValue(nameof(ColSpacing), newValue);
            OnPropertyChanged(nameof(ColSpacing));
        }
        #endregion Suppress ColSpacing
        #region Suppress Mirrored
        private bool supressMirrored = false;

        private bool GetMirrored()
        {
            if (DataObjectsInternal == null)
                return default(bool);

            return (bool)GetDataObjectPropertyValue(nameof(Mirrored));
        }

        private void SetMirrored(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Mirrored), newValue);
            OnPropertyChanged(nameof(Mirrored));
        }
        #endregion Suppress Mirrored
        #region Suppress LinkedLocationToEmbeddedBoardOrigin
        private bool supressLinkedLocationToEmbeddedBoardOrigin = false;

        private bool GetLinkedLocationToEmbeddedBoardOrigin()
        {
            if (DataObjectsInternal == null)
                return default(bool);

            // Unboxes directly to bool; returns false with no data objects.
            return (bool)GetDataObjectPropertyValue(nameof(LinkedLocationToEmbeddedBoardOrigin));
        }

        private void SetLinkedLocationToEmbeddedBoardOrigin(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(LinkedLocationToEmbeddedBoardOrigin), newValue);
            OnPropertyChanged(nameof(LinkedLocationToEmbeddedBoardOrigin));
        }
        #endregion Suppress LinkedLocationToEmbeddedBoardOrigin
        #region Suppress RowMargin
        private bool supressRowMargin = false;

        private SmartNumericValue<int> GetRowMargin()
        {
            if (DataObjectsInternal == null)
                return default(SmartNumericValue<int>);

            // Same unbox-to-int then convert steps as GetX.
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(RowMargin));
        }

        private void SetRowMargin(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(RowMargin), newValue);
            OnPropertyChanged(nameof(RowMargin));
        }
        #endregion Suppress RowMargin
        #region Suppress ColMargin
        private bool supressColMargin = false;

        private SmartNumericValue<int> GetColMargin()
        {
            if (DataObjectsInternal == null)
                return default(SmartNumericValue<int>);

            // Same unbox-to-int then convert steps as GetX.
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(ColMargin));
        }

        private void SetColMargin(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(ColMargin), newValue);
            OnPropertyChanged(nameof(ColMargin));
        }
        #endregion Suppress ColMargin
        #region Suppress LayerStacksCompatible
        private bool GetLayerStacksCompatible()
        {
            // Still needs data objects and returns false when there are none, so an empty
            // selection reads as incompatible.
            if (DataObjectsInternal == null)
                return default(bool);

            return (bool)GetDataObjectPropertyValue(nameof(LayerStacksCompatible));
        }

        #endregion Suppress LayerStacksCompatible
        #region Suppress TransmitDrillTable
        /// <summary>
        /// True only while a TransmitDrillTable assignment is in progress; the other Transmit flags
        /// below work the same way for their own properties.
        /// </summary>
        private bool supressTransmitDrillTable = false;

        private bool GetTransmitDrillTable()
        {
            if (DataObjectsInternal == null)
                return default(bool);

            return (bool)GetDataObjectPropertyValue(nameof(TransmitDrillTable));
        }

        private void SetTransmitDrillTable(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(TransmitDrillTable), newValue);
            OnPropertyChanged(nameof(TransmitDrillTable));
        }
        #endregion Suppress TransmitDrillTable
        #region Suppress TransmitLayerStackTable
        private bool supressTransmitLayerStackTable = false;

        private bool GetTransmitLayerStackTable()
        {
            if (DataObjectsInternal == null)
                return default(bool);

            return (bool)GetDataObjectPropertyValue(nameof(TransmitLayerStackTable));
        }

        private void SetTransmitLayerStackTable(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(TransmitLayerStackTable), newValue);
            OnPropertyChanged(nameof(TransmitLayerStackTable));
        }
        #endregion Suppress TransmitLayerStackTable
        #region Suppress TransmitDimensions
        private bool supressTransmitDimensions = false;

        private bool GetTransmitDimensions()
        {
            if (DataObjectsInternal == null)
                return default(bool);

            return (bool)GetDataObjectPropertyValue(nameof(TransmitDimensions));
        }

        private void SetTransmitDimensions(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(TransmitDimensions), newValue);
            OnPropertyChanged(nameof(TransmitDimensions));
        }
        #endregion Suppress TransmitDimensions
        #region Suppress TransmitBoardShape
        /// <summary>
        /// Last of the flag-guarded properties; its getter and setter have the same shape as those
        /// for Locked.
        /// </summary>
        private bool supressTransmitBoardShape = false;

        private bool GetTransmitBoardShape()
        {
            if (DataObjectsInternal == null)
                return default(bool);

            return (bool)GetDataObjectPropertyValue(nameof(TransmitBoardShape));
        }

        private void SetTransmitBoardShape(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(TransmitBoardShape), newValue);
            OnPropertyChanged(nameof(TransmitBoardShape));
        }
        #endregion Suppress TransmitBoardShape
        #endregion IViewModel implementation 
    }
}
