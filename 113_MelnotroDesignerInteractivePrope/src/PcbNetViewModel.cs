/*
 * Shows a PCB net's properties in the property grid as bindable members. It reads and writes them
 * by string name through the base class's data-object accessors. Each public property hands off to
 * a private getter and setter. A getter returns null, 0 or false while no data objects are held. A
 * setter writes the value back and then raises a change notification under that property's name.
 * Each writable property has its own flag that makes a nested set of that property return early.
 * The edit-nodes command is enabled only when exactly one net is held, and it refreshes every
 * binding after an edit that reports success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    /// <summary>
    /// The getters share one rule: when DataObjectsInternal is null they return the default for
    /// their type instead of asking the base class for a value.
    /// </summary>
    public class PcbNetViewModel : BasePcbViewModel
    {
        #region Commands

        private System.Windows.Input.ICommand editNodesCommand;
        public System.Windows.Input.ICommand EditNodesCommand
        {
            get
            {
                // The command is created on first read and then cached, so every binding shares
                // one instance. OnCanEditNodes decides whether it can run.
                return editNodesCommand ?? (editNodesCommand = new RelayCommand(this.OnEditNodes, this.OnCanEditNodes, "EditNodesCommand", this));
            }
        }
        /// <summary>
        /// Returns true only for exactly one held net. A null sequence gives false, and Count()
        /// enumerates the cast sequence, so zero nets or two nets both disable editing.
        /// </summary>
        private bool OnCanEditNodes(object parameters)
        {
            IEnumerable<PcbNetDataObject> dataObjects = DataObjects;
            if (dataObjects == null)
                return false;
            return dataObjects.Count() == 1;
        }
        private void OnEditNodes(object parameters)
        {
            // The null-conditional call gives a nullable bool: null when no net is held, otherwise
            // the value EditSingleNet returns.
            bool? edited = this.DataObjects.FirstOrDefault()?.EditSingleNet();
            // Only an explicit true refreshes the view; false and null leave the bindings as they
            // are. Under the INotifyPropertyChanged convention a null property name stands for all
            // properties, so every getter is read again after the nodes change.
            if(edited == true)
                OnPropertyChanged(null);
        }

        #endregion

        [ViewGeneratorIgnore]
        public override Type DataObjectType
        {
            get { return typeof(PcbNetDataObject); }
        }
        [ViewGeneratorIgnore]
        public IEnumerable<PcbNetDataObject> DataObjects
        {
            // The cast is lazy. Each enumeration reads DataObjectsInternal's items again and casts
            // them, and an InvalidCastException comes only when an element that is not a
            // PcbNetDataObject is reached.
            get { return DataObjectsInternal == null ? null : DataObjectsInternal.Cast<PcbNetDataObject>(); }
            set
            {
                // Assigning the sequence already held skips both the store and the notification.
                if (DataObjectsInternal == value)
                    return;
                DataObjectsInternal = value;
                OnPropertyChanged("DataObjects");
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName
        {
            get { return "Net"; }
        }

        #region Properties

        /// <summary>
        /// This property has no setter, so the grid can show the net class but can never write it
        /// back.
        /// </summary>
        [HiddenWhenPlacing]
        [HiddenForMultiselection]
        public string NetClassName
        {
            get { return GetNetClassName(); }
        }

        [ConverterType("LengthConverter")]
        [HiddenWhenPlacing]
        [HiddenForMultiselection]
        public SmartNumericValue<long> NetLength
        {
            get { return GetNetLength(); }
        }

        /// <summary>
        /// Guard for Name. While SetName is running, a nested set of Name returns at once instead
        /// of writing and notifying a second time.
        /// </summary>
        private bool supressName;
        [HiddenWhenPlacing]
        [HiddenForMultiselection]
        public string Name
        {
            get { return GetName(); }
            set
            {
                if (supressName)
                    return;
                try
                {
                    supressName = true;
                    SetName(value);
                }
                finally
                {
                    // The flag is cleared in a finally block so an exception from SetName cannot
                    // leave it set. A flag left set would make every later set of Name do nothing.
                    supressName = false;
                }
            }
        }

        private bool supressColor;
        [HiddenWhenPlacing]
        [HiddenForMultiselection]
        public uint Color
        {
            get { return GetColor(); }
            set
            {
                // This uses the same guard as Name. Each writable property owns its own flag, so
                // setting Color while Name is being written still goes through.
                if (supressColor)
                    return;
                try
                {
                    supressColor = true;
                    SetColor(value);
                }
                finally
                {
                    supressColor = false;
                }
            }
        }

        [HiddenWhenPlacing]
        [HiddenForMultiselection]
        public int PinCount
        {
            get { return GetPinCount(); }
        }

        private bool supressJumpersVisible;
        [HiddenWhenPlacing]
        [HiddenForMultiselection]
        public bool JumpersVisible
        {
            get { return GetJumpersVisible(); }
            set
            {
                if (supressJumpersVisible)
                    return;
                try
                {
                    supressJumpersVisible = true;
                    SetJumpersVisible(value);
                }
                finally
                {
                    supressJumpersVisible = false;
                }
            }
        }

        private bool supressLoopRemoval;
        /// <summary>
        /// DisplayName gives the grid the caption Remove Loops, while bindings and the data-object
        /// lookup still use the name LoopRemoval.
        /// </summary>
        [DisplayName("Remove Loops")]
        [HiddenWhenPlacing]
        [HiddenForMultiselection]
        public bool LoopRemoval
        {
            get { return GetLoopRemoval(); }
            set
            {
                if (supressLoopRemoval)
                    return;
                try
                {
                    supressLoopRemoval = true;
                    SetLoopRemoval(value);
                }
                finally
                {
                    supressLoopRemoval = false;
                }
            }
        }

        private bool supressConnectsVisible;
        [HiddenWhenPlacing]
        [HiddenForMultiselection]
        public bool ConnectsVisible
        {
            get { return GetConnectsVisible(); }
            set
            {
                if (supressConnectsVisible)
                    return;
                try
                {
                    supressConnectsVisible = true;
                    SetConnectsVisible(value);
                }
                finally
                {
                    supressConnectsVisible = false;
                }
            }
        }

        [ConverterType("PcbDelayValueConverter")]
        [HiddenWhenPlacing]
        [HiddenForMultiselection]
        public double NetDelay
        {
            get { return GetNetDelay(); }
        }
        #endregion

        #region Private Methods and Properties

        private string GetNetClassName()
        {
            if (DataObjectsInternal == null)
                return null;
            return (string)GetDataObjectPropertyValue("NetClassName");
        }

        private SmartNumericValue<long> GetNetLength()
        {
            if (DataObjectsInternal == null)
                return null;
            // The stored value must be a boxed long for this unboxing cast, and the long is then
            // converted to SmartNumericValue<long> on return. A null stored value throws here; it
            // does not yield null.
            return (long)GetDataObjectPropertyValue("NetLength");
        }

        private string GetName()
        {
            if (DataObjectsInternal == null)
                return null;
            return (string)GetDataObjectPropertyValue("Name");
        }
        private void SetName(string newValue)
        {
            // The value is written first and the notification is raised afterwards, so a listener
            // that reads Name again gets it after the write.
            SetDataObjectPropertyValue("Name", newValue);
            OnPropertyChanged("Name");
        }

        private uint GetColor()
        {
            if (DataObjectsInternal == null)
                return 0;
            // The unboxing requires the stored color to be exactly a uint; a boxed int would
            // throw. Without data objects the result is 0.
            return (uint)GetDataObjectPropertyValue("Color");
        }
        private void SetColor(uint newValue)
        {
            SetDataObjectPropertyValue("Color", newValue);
            OnPropertyChanged("Color");
        }

        private int GetPinCount()
        {
            if (DataObjectsInternal == null)
                return 0;
            return (int)GetDataObjectPropertyValue("PinCount");
        }

        private bool GetJumpersVisible()
        {
            if (DataObjectsInternal == null)
                return false;
            return (bool)GetDataObjectPropertyValue("JumpersVisible");
        }
        private void SetJumpersVisible(bool newValue)
        {
            SetDataObjectPropertyValue("JumpersVisible", newValue);
            OnPropertyChanged("JumpersVisible");
        }

        private bool GetLoopRemoval()
        {
            if (DataObjectsInternal == null)
                return false;
            return (bool)GetDataObjectPropertyValue("LoopRemoval");
        }
        private void SetLoopRemoval(bool newValue)
        {
            SetDataObjectPropertyValue("LoopRemoval", newValue);
            OnPropertyChanged("LoopRemoval");
        }

        private bool GetConnectsVisible()
        {
            if (DataObjectsInternal == null)
                return false;
            return (bool)GetDataObjectPropertyValue("ConnectsVisible");
        }
        private void SetConnectsVisible(bool newValue)
        {
            SetDataObjectPropertyValue("ConnectsVisible", newValue);
            OnPropertyChanged("ConnectsVisible");
        }

        private double GetNetDelay()
        {
            if (DataObjectsInternal == null)
                return 0d;
            // Without data objects this returns 0d; otherwise the stored value must be a boxed
            // double.
            return (double)GetDataObjectPropertyValue("NetDelay");
        }

        #endregion
    }
}
