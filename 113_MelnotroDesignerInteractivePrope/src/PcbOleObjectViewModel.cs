/*
 * Shows a placed PCB OLE object in the property grid: its layer, lock state, rotation and X/Y
 * position. It also offers commands that open an external editor on the object's image and then
 * save or discard the edits. EditorRunning records whether the editor was opened: RunEditor sets
 * it, and SaveChanges, CancelChanges and a change of data objects clear it. If a change of data
 * objects happens while the editor is open, the editor is first closed without saving. Each
 * property goes through a private getter and setter that address the data object by string name,
 * with a per-property flag that stops a nested set. The layer is exchanged as a wrapper object
 * rather than the raw layer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbOleObjectViewModel : PcbPrimitiveViewModel
    {
        #region Ctors

        public PcbOleObjectViewModel(INavigationPcbService navigationPcbService) : base(navigationPcbService) { }

        #endregion

        public bool PcbOleObjectImage { get; set; }

        #region Overrides of PcbPrimitiveViewModel
        /// <summary>
        /// A new list is built on every call, so a caller may change it freely. It pairs the
        /// location behavior with the OLE-object behavior.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>()
            {
                typeof(LocationBehavior),
                typeof(PcbOleObjectBehavior)
            };
        }
        #endregion

        #region EditorRunning


        /// <summary>
        /// This flag is true from RunEditor until SaveChanges, CancelChanges or a data-object
        /// change clears it.
        /// </summary>
        private bool editorRunning;

        public bool EditorRunning
        {
            get { return editorRunning; }
            set
            {
                // The value is stored and notified every time, so setting the same value again
                // still raises EditorRunning's notification.
                editorRunning = value;
                OnPropertyChanged("EditorRunning");
            }
        }
        #endregion

        #region RunEditor Command

        private RelayCommand runEditorCommand;

        [HiddenForMultiselection]
        public System.Windows.Input.ICommand RunEditorCommand
        {
            get
            {
                if (runEditorCommand == null)
                    runEditorCommand = new RelayCommand(p => RunEditor(), p => true, RunEditorCommandName, this);

                return runEditorCommand;
            }
        }

        /// <summary>
        /// Public so other code can refer to this command by name; the save and cancel commands
        /// pass their names as string literals.
        /// </summary>
        public const string RunEditorCommandName = "RunEditorCommand";
        private void RunEditor()
        {
            // The command can always run. With no data objects the null-conditional chain skips
            // the editor call, but EditorRunning still becomes true.
            DataObjects?.FirstOrDefault()?.RunEditor();
            EditorRunning = true;
        }

        /// <summary>
        /// If the editor is running, it is closed without saving (false) on the object DataObjects
        /// yields at this point. EditorRunning itself is cleared later, in OnDataObjectsChanged.
        /// </summary>
        protected override void OnDataObjectsChanging()
        {
            // avoid stale object around
            if (EditorRunning)
                DataObjects?.FirstOrDefault()?.CloseEditor(false);
        }

        protected override void OnDataObjectsChanged()
        {
            // The base handling runs first and the flag is cleared afterwards, so the running
            // state never carries over to newly set data objects.
            base.OnDataObjectsChanged();
            EditorRunning = false;
        }

        #endregion

        #region SaveChanges Command
        private RelayCommand saveChangesCommand;

        [HiddenForMultiselection]
        public System.Windows.Input.ICommand SaveChangesCommand
        {
            get
            {
                if (saveChangesCommand == null)
                    saveChangesCommand = new RelayCommand(p => SaveChanges(), p => true, "SaveChangesCommand", this);

                return saveChangesCommand;
            }
        }

        /// <summary>
        /// Saves changes made on the image back to the OLE object.
        /// </summary>
        private void SaveChanges()
        {
            // Passing true to CloseEditor keeps the edits, while CancelChanges passes false. In
            // both cases the flag is cleared, even when no object is held.
            DataObjects?.FirstOrDefault()?.CloseEditor(true);
            EditorRunning = false;
        }
        #endregion

        #region CancelChanges Command

        private RelayCommand cancelChangesCommand;

        [HiddenForMultiselection]
        public System.Windows.Input.ICommand CancelChangesCommand
        {
            get
            {
                if (cancelChangesCommand == null)
                    cancelChangesCommand = new RelayCommand(p => CancelChanges(), p => true, "CancelChangesCommand", this);

                return cancelChangesCommand;
            }
        }

        /// <summary>
        /// Cancel changes made on the image.
        /// </summary>
        private void CancelChanges()
        {
            DataObjects?.FirstOrDefault()?.CloseEditor(false);
            EditorRunning = false;
        }

        #endregion

        [ViewGeneratorIgnore]
        public override Type DataObjectType
        {
            get { return typeof(PcbOleObjectDataObject); }
        }
        [ViewGeneratorIgnore]
        public IEnumerable<PcbOleObjectDataObject> DataObjects
        {
            // The cast is lazy, as with other typed views. A wrong element type throws only when
            // enumeration reaches it.
            get { return DataObjectsInternal == null ? null : DataObjectsInternal.Cast<PcbOleObjectDataObject>(); }
            set
            {
                if (DataObjectsInternal == value)
                    return;
                DataObjectsInternal = value;
                OnPropertyChanged("DataObjects");
            }
        }

        #region Name

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName
        {
            get { return "OLE Object"; }
        }

        #endregion

        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName
        {
            // This string must match the Layer property's name exactly, because it is given as
            // text and not checked against the member.
            get { return "Layer"; }
        }

        #region Properties

        #region Layer

        private bool supressLayer;
        /// <summary>
        /// Unlike Locked, Rotation, X and Y, this property carries no HiddenWhenPlacing attribute.
        /// </summary>
        public IBaseWrapper Layer
        {
            get { return GetLayer(); }
            set
            {
                // A nested set of Layer during SetLayer returns here. The finally block clears the
                // flag even if SetLayer throws.
                if (supressLayer)
                    return;
                try
                {
                    supressLayer = true;
                    SetLayer(value);
                }
                finally
                {
                    supressLayer = false;
                }
            }
        }

        #endregion

        #region Locked

        private bool supressLocked;
        [HiddenWhenPlacing]
        public bool Locked
        {
            get { return GetLocked(); }
            set
            {
                if (supressLocked)
                    return;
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

        #endregion

        #region Rotation

        private bool supressRotation;
        [ConverterType("SmartNumericDoubleConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<double> Rotation
        {
            get { return GetRotation(); }
            set
            {
                if (supressRotation)
                    return;
                try
                {
                    supressRotation = true;
                    SetRotation(value);
                }
                finally
                {
                    supressRotation = false;
                }
            }
        }

        #endregion

        #region X

        private bool supressX;
        [ConverterType("LengthConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> X
        {
            get { return GetX(); }
            set
            {
                if (supressX)
                    return;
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

        #endregion

        #region Y

        private bool supressY;
        [ConverterType("LengthConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Y
        {
            get { return GetY(); }
            set
            {
                if (supressY)
                    return;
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

        #endregion

        #endregion

        #region Private Methods and Properties

        /// <summary>
        /// A null stored value is replaced by the empty-selection entry for the Layer list, and any
        /// other value is wrapped as a PcbLayer. Both paths use an as cast, which yields null when
        /// the result is not an IBaseWrapper.
        /// </summary>
        private IBaseWrapper GetLayer()
        {
            object obj = GetDataObjectPropertyValue("Layer");
            if (obj == null)
                return GetEmptySelectionForExternalListProperty("Layer") as IBaseWrapper;
            return WrapExternalObject(obj, BaseWrapperType.PcbLayer) as IBaseWrapper;
        }

        private void SetLayer(IBaseWrapper newValue)
        {
            // The wrapper is unwrapped before storing, so the data object receives the raw layer
            // object; a null wrapper stores null.
            SetDataObjectPropertyValue("Layer", newValue != null ? newValue.WrappedObject : null);
            OnPropertyChanged("Layer");
        }

        private bool GetLocked()
        {
            if (DataObjectsInternal == null)
                return false;
            return (bool)GetDataObjectPropertyValue("Locked");
        }
        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue("Locked", newValue);
            OnPropertyChanged("Locked");
        }

        private SmartNumericValue<double> GetRotation()
        {
            if (DataObjectsInternal == null)
                return null;
            // The stored rotation must be a boxed double, which is then converted to
            // SmartNumericValue<double> on return. When nothing is held the getter returns null
            // rather than 0.
            return (double)GetDataObjectPropertyValue("Rotation");
        }
        private void SetRotation(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue("Rotation", newValue);
            OnPropertyChanged("Rotation");
        }

        private SmartNumericValue<int> GetX()
        {
            if (DataObjectsInternal == null)
                return null;
            // X and Y are unboxed as int and converted to SmartNumericValue<int>. Without data
            // objects they yield null rather than zero.
            return (int)GetDataObjectPropertyValue("X");
        }
        private void SetX(SmartNumericValue<int> newValue)
        {
            // The SmartNumericValue is passed on as given, and the notification follows the write,
            // as in the other setters.
            SetDataObjectPropertyValue("X", newValue);
            OnPropertyChanged("X");
        }

        private SmartNumericValue<int> GetY()
        {
            if (DataObjectsInternal == null)
                return null;
            return (int)GetDataObjectPropertyValue("Y");
        }
        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("Y", newValue);
            OnPropertyChanged("Y");
        }

        #endregion
    }
}
