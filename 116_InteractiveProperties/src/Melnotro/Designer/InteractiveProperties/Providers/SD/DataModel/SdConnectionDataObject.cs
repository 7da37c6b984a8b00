/*
 * Wraps a connection drawing object for editing. Its scalar properties (source, line style,
 * connection type, line colour and dash pattern) read straight from the connection. They write
 * through CallDomainSetter, followed by a change notification. Nets, net groups and entries are
 * rebuilt on every read as ViewModelWrapperCollection instances, which receive an array holding
 * this data object and a sequence that wraps each domain item. The remaining methods forward
 * commands to the connection: adding or removing wires, nets, groups and parts, choosing an entry
 * or a harness source, and cross-probing. The ?. makes these commands do nothing when no
 * connection is attached.
 */
using System.ComponentModel.Composition;
using System.Linq;

using Autofac;

using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;
using Rt_SystemDesign;
using RT_SystemDesign.ECO;
using InteractiveProperties.Providers.SD.DataModel.Wrappers;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel
{
    public class SdConnectionDataObject : SdParametrizedDataObject
    {
        /// <summary>
        /// Reads 0 instead of throwing when no connection is attached.
        /// </summary>
        public int NumberOfConnections => ParentObject?.GetNumberOfConnections() ?? 0;
        
        /// <summary>
        /// Each read builds a new collection with new wrappers, so two reads never return the same
        /// instance.
        /// </summary>
        public ViewModelWrapperCollection<SdConnectionNetWrapper> ConnectionNets => GetConnectionNets();
        
        public ViewModelWrapperCollection<SdConnectionNetGroupWrapper> ConnectionNetGroups => GetConnectionNetGroups();
       
        public ViewModelWrapperCollection<SdConnectionEntryWrapper> ConnectionEntries => GetConnectionEntries();

        /// <summary>
        /// With ?. on both the connection and the returned sequence, the items argument becomes
        /// null when either is missing. Select is deferred, so the wrappers are created only when
        /// the sequence is enumerated.
        /// </summary>
        private ViewModelWrapperCollection<SdConnectionNetGroupWrapper> GetConnectionNetGroups() 
            => new ViewModelWrapperCollection<SdConnectionNetGroupWrapper>(
                new[] { this },
                ParentObject?.GetConnectionNetGroups()?.Select(net => new SdConnectionNetGroupWrapper(net))
            );
        
        private ViewModelWrapperCollection<SdConnectionNetWrapper> GetConnectionNets() 
            => new ViewModelWrapperCollection<SdConnectionNetWrapper>(
                new[] { this },
                ParentObject?.GetConnectionNets()?.Select(net => new SdConnectionNetWrapper(net))
            );
        
        public string[] GetSources() => ParentObject?.GetSources();

        /// <summary>
        /// The file name is passed through unchanged; the connection decides what the path is
        /// relative to.
        /// </summary>
        public string GetSourceRelativePath(string fileName) => ParentObject?.GetSourceRelativePath(fileName);

        public void CrossProbeToConnection(string netName) => ParentObject?.CrossProbeToConnection(netName);

        private ViewModelWrapperCollection<SdConnectionEntryWrapper> GetConnectionEntries() 
            => new ViewModelWrapperCollection<SdConnectionEntryWrapper>(
                new[] { this },
                ParentObject?.GetConnectionEntries().Select(entry => new SdConnectionEntryWrapper(entry))
            );

        /// <summary>
        /// When no connection is attached this yields default for LineStyleSettings, not
        /// DefaultLineStyleSettings.
        /// </summary>
        public LineStyleSettings GetLineStyleSettings() => ParentObject?.GetLineStyleSettings() ?? default;
 
        public LineThicknessPreset[] GetLineThicknessPresets() => ParentObject?.GetLineThicknessPresets();
        
        public void AddWire() => ParentObject?.AddWire();

        public bool CanAddWire() => ParentObject?.CanAddWire() ?? false;

        /// <summary>
        /// A null selection is ignored. The wire is identified to the connection by the wrapper's
        /// PhysicalConnectionId, not by the wrapper itself.
        /// </summary>
        public void RemoveWire(SdConnectionNetWrapper selectedWire)
        {
            if(selectedWire != null)
                ParentObject?.RemoveWire(selectedWire.PhysicalConnectionId);
        }
        
        public void AddPartToEntry() => ParentObject?.AddPartToEntry();

        /// <summary>
        /// Like RemoveWire, a null selection is ignored, and the entry is identified by its Id.
        /// </summary>
        public void RemovePartFromEntry(SdConnectionEntryWrapper selectedEntry)
        {
            if(selectedEntry != null)
                ParentObject?.RemovePartFromEntry(selectedEntry.Id);
        }

        /// <summary>
        /// The wrapped object is cast with as. If it is not an IDrawingObjectConnectionEntry, null
        /// is what gets passed to the connection.
        /// </summary>
        public void SetSelectedEntry(SdConnectionEntryWrapper selectedEntry)
        {
            if(selectedEntry != null)
            {
                var selectedEntryData = selectedEntry.WrappedObject as IDrawingObjectConnectionEntry;

                ParentObject?.SetSelectedEntry(selectedEntryData);
            }
        }
        
        /// <summary>
        /// The key is passed through unchanged; these net methods do not check it.
        /// </summary>
        public void AddNet(int key) => ParentObject?.AddNet(key);

        public void AddGroup() => ParentObject?.AddNetGroup();

        public void RemoveNet(int key) => ParentObject?.RemoveNet(key); 

        public void RemoveNetGroup(int key) => ParentObject?.RemoveNetGroup(key);

        public void SelectHarnessSource() => ParentObject?.SelectHarnessSource();

        #region BaseDataObject implementation

        public SdConnectionDataObject() { }

        /// <summary>
        /// Hands the connection to the base class, where the ParentObject cast reads it back.
        /// </summary>
        public SdConnectionDataObject(IConnectionDrawingObject parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        { }

        /// <summary>
        /// Declared after the members that use it. This property is null when the parent is not an
        /// IConnectionDrawingObject, which the ?. calls above depend on.
        /// </summary>
        protected IConnectionDrawingObject ParentObject => base.ParentObject as IConnectionDrawingObject;

        #region Properties

        /// <summary>
        /// Fixed per concrete type; the circle wrapper returns 7 and the arc wrapper returns 15.
        /// </summary>
        public override int ObjectId => 3;

        public string Source 
        {
            get => GetSource();
            set => SetSource(value);
        }

        public LineStyle LineStyle
        {
            get => GetLineStyle();
            set => SetLineStyle(value);
        }

        public TSdConnectionType SelectedConnectionType
        {
            get => GetSelectedConnectionType();
            set => SetSelectedConnectionType(value);
        }

        public uint LineColor { get => GetLineColor(); set => SetLineColor(value); }

        public object DashPatternPresetId { get => GetDashPatternPresetId(); set => SetDashPatternPresetId(value); }
        #endregion Properties

        #region Setters/Getters

        
        private string GetSource()
        {
            return ParentObject.GetSource();
        }

        private void SetSource(string newValue)
        {
            // The notification follows CallDomainSetter. A listener re-reading Source goes back to
            // the connection for the value.
            CallDomainSetter(val =>
            {
                ParentObject.SetSource(val);

            }, newValue);
            OnPropertyChanged(nameof(Source));
        }
        
        private LineStyle GetLineStyle()
        {
            return ParentObject.GetLineStyle();
        }

        private void SetLineStyle(LineStyle newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetLineStyle(val);
            }, newValue);

            OnPropertyChanged(nameof(LineStyle));
        }

        private TSdConnectionType GetSelectedConnectionType() => ParentObject.GetConnectionType();

        /// <summary>
        /// Connection type uses the same pattern: write through CallDomainSetter, then notify, and
        /// the getter always asks the connection.
        /// </summary>
        private void SetSelectedConnectionType(TSdConnectionType newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetConnectionType(val);
            }, newValue);

            OnPropertyChanged(nameof(SelectedConnectionType));
        }

        private uint GetLineColor()
        {
            return ParentObject.GetLineColor();
        }

        private void SetLineColor(uint newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetLineColor(val);
            }, newValue);

            OnPropertyChanged(nameof(LineColor));
        }

        private object GetDashPatternPresetId()
        {
            return ParentObject.GetDashPatternPresetId();
        }

        /// <summary>
        /// Typed as object, so the value reaches the connection's setter exactly as the caller gave
        /// it.
        /// </summary>
        private void SetDashPatternPresetId(object newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetDashPatternPresetId(val);
            }, newValue);

            OnPropertyChanged(nameof(DashPatternPresetId));
        }
        #endregion Setters/Getters
        #endregion BaseDataObject implementation
    }
}
