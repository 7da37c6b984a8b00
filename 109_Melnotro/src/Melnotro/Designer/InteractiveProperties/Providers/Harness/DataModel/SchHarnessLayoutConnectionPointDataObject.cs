/*
 * Presents a schematic harness layout connection point to a property editor. Style, border color
 * and designator are read from and written to the domain object, and parameter and designator
 * handling is passed to two helper implementations built by the second constructor. Connectors are
 * shown as a wrapper collection that is built lazily from the domain object's connectors. Each
 * later add or delete changes both the domain object (AddConnector/RemoveConnector) and that
 * cached collection inside InvokeDomainMethod. Physical models are image parameters kept in a
 * second cached list beside the domain object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using Melnotro.Edp.Classes;
using Melnotro.Edp.Classes.Utils;
using InteractiveProperties.Providers.Harness.DataModel.Helpers;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessConnector;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel
{
    public partial class SchHarnessLayoutConnectionPointDataObject : SchHarnessAssociatedPartsOwnerDataObject, IWrapperGroupEditDataObject<SchHarnessConnectionPointConnectorWrapper>, ISchParametrizedGroupDataObject, INavigableToParameterDataObject
    {
        /// <summary>
        /// Cached wrapper list. It stays null until Connectors is first read, and AddConnection and
        /// DeleteConnection use it directly, so Connectors must be read before them.
        /// </summary>
        private SchHarnessConnectionPointConnectorWrapperCollection harnessConnectionPointConnectors;
        public SchHarnessConnectionPointConnectorWrapperCollection Connectors => GetConnectors();

        private DesignatorAndCommentDataObjectImplementation designatorAndCommentImplementation;

        private SchParametrizedGroupDataObjectImplementation parametrizedGroupImplementation;

        private ISch_Parameter designator => designatorAndCommentImplementation.Designator;

        public bool DesignatorVisible
        {
            get => designatorAndCommentImplementation.DesignatorVisible;
            set => designatorAndCommentImplementation.DesignatorVisible = value;
        }

        public bool DesignatorLocked
        {
            get => designatorAndCommentImplementation.DesignatorLocked;
            set => designatorAndCommentImplementation.DesignatorLocked = value;
        }

        public SchParameterWrapperCollection Parameters => parametrizedGroupImplementation.Parameters;

        public SchParameterWrapperCollection Rules { get; }

        /// <summary>
        /// Used as the filter given to the parametrized group helper, so only parameters classified
        /// as ParameterType.Parameter are handled through Parameters and the editing methods.
        /// </summary>
        private bool IsSupportedParameter(ISch_Parameter parameter)
        {
            return SchParameterHelper.GetParameterType(parameter) == ParameterType.Parameter;
        }

        public void ReloadParameters()
        {
            parametrizedGroupImplementation.ReloadParameters();
        }

        public SchParameterWrapper AddParameter(string name, string value)
        {
            return parametrizedGroupImplementation.AddParameter(name, value);
        }

        public SchParameterWrapper AddParameterCopy(SchParameterWrapper parameter)
        {
            return parametrizedGroupImplementation.AddParameterCopy(parameter);
        }

        public bool EditParameter(SchParameterWrapper parameter)
        {
            return parametrizedGroupImplementation.EditParameter(parameter);
        }

        public bool ExistsParameterName(string parameterName)
        {
            return parametrizedGroupImplementation.ExistsParameterName(parameterName);
        }

        public void UpdateParameter(SchParameterWrapper source, SchParameterWrapper destination)
        {
            parametrizedGroupImplementation.UpdateParameter(source, destination);
        }


        public void RemoveWrapper(SchParameterWrapper parameter)
        {
            parametrizedGroupImplementation.RemoveWrapper(parameter);
        }

        /// <summary>
        /// The field is assigned before the Document check. A first call made with no document
        /// therefore caches an empty collection, and later calls return that same empty collection
        /// without loading connectors.
        /// </summary>
        private SchHarnessConnectionPointConnectorWrapperCollection GetConnectors()
        {
            if (harnessConnectionPointConnectors == null)
            {
                harnessConnectionPointConnectors = new SchHarnessConnectionPointConnectorWrapperCollection(new[] { this });

                if (Document == null)
                {
                    return harnessConnectionPointConnectors;
                }

                // Connector data from the domain object, keyed by unique id. The returned map's
                // values are wrapped with their key as connector id, so each wrapper keeps the
                // domain object's id instead of getting a new GUID.
                var connectorWrapperData = FindAssignedConnectorsData();
                var connectorWrapperMap = AddWrappersToCollection(connectorWrapperData, false);
                foreach (string key in connectorWrapperMap.Keys)
                {
                    harnessConnectionPointConnectors.Add(WrapHarnessConnector(connectorWrapperMap[key], key));
                }
            }

            return harnessConnectionPointConnectors;
        }

        /// <summary>
        /// Returns every connector the domain object holds, keyed by GetState_UniqueId.
        /// Dictionary.Add throws if two connectors report the same id.
        /// </summary>
        private Dictionary<string, ISch_HarnessLayoutConnectionPointConnector> FindAssignedConnectorsData()
        {
            var connectorsCount = ParentObject.GetState_ConnectorsCount();
            var assignedConnectorIdMap = new Dictionary<string, ISch_HarnessLayoutConnectionPointConnector>();
            for (var i = 0; i < connectorsCount; i++)
            {
                var connectorData = ParentObject.GetState_Connector(i);
                assignedConnectorIdMap.Add(connectorData.GetState_UniqueId(), connectorData);
            }

            return assignedConnectorIdMap;
        }

        /// <summary>
        /// Same walk as FindAssignedConnectorsData, but it keeps only connectors whose id is in
        /// connectorIds. For example, if the parent holds A, B and C and connectorIds is [C], the
        /// result is {C}. A connector that was already present with a requested id is included too.
        /// </summary>
        private Dictionary<string, ISch_HarnessLayoutConnectionPointConnector> GetNewlyAssignedConnectorsData(string[] connectorIds)
        {
            var connectorsCount = ParentObject.GetState_ConnectorsCount();
            var assignedConnectorIdMap = new Dictionary<string, ISch_HarnessLayoutConnectionPointConnector>();
            for (var i = 0; i < connectorsCount; i++)
            {
                var connectorData = ParentObject.GetState_Connector(i);
                var assignedConnectorId = connectorData.GetState_UniqueId();
                if (connectorIds.Any(selectedId => selectedId.Equals(assignedConnectorId)))
                {
                    assignedConnectorIdMap.Add(assignedConnectorId, connectorData);
                }
            }

            return assignedConnectorIdMap;
        }

        /// <summary>
        /// Pin ids go into a HashSet, so a pin id reported twice by the connector data appears once
        /// in the wrapper's connected pins.
        /// </summary>
        private void AddWrapperToHarnessConnectionPointConnectors(ISch_BasicContainer connector, ISch_HarnessLayoutConnectionPointConnector connectorData, bool assignPinsToConnector = false)
        {
            var connectedPins = new HashSet<string>();
            int pinsCount = connectorData.GetState_PinsCount();
            for (int i = 0; i < pinsCount; i++)
            {
                connectedPins.Add(connectorData.GetState_PinId(i));
            }
            harnessConnectionPointConnectors.Add(WrapHarnessConnector(connector, connectorData, connectedPins, assignPinsToConnector));
        }

        private SchHarnessConnectionPointConnectorWrapper WrapHarnessConnector(ISch_BasicContainer connector, ISch_HarnessLayoutConnectionPointConnector connectorData, HashSet<string> connectedPins, bool assignPinsToConnector = false)
        {
            var converterWrapper = new SchHarnessConnectionPointConnectorWrapper(
                new SchHarnessConnectionPointConnectorData(connector, this, Document, connectorData, connectedPins),
                this );
            // Pins are assigned only after the wrapper and its data object exist, because
            // AssignPinsToConnector is called on the finished wrapper.
            if (assignPinsToConnector)
            {
                converterWrapper.AssignPinsToConnector();
            }

            return converterWrapper;
        }

        /// <summary>
        /// A null connectorId gets a fresh id from Utils.CreateNewGuid. The id is what
        /// AddConnection later passes to AddConnector on the domain object.
        /// </summary>
        private SchHarnessConnectionPointConnectorWrapper WrapHarnessConnector(ISch_HarnessLayoutConnectionPointConnector connectorData, string connectorId = null)
        {
            var converterWrapper = new SchHarnessConnectionPointConnectorWrapper(
                new SchHarnessConnectionPointConnectorData(connectorId ?? Utils.CreateNewGuid(), this, Document, connectorData),
                this);
            
            return converterWrapper;
        }

        /// <summary>
        /// Builds a wrapper with a new GUID and no connector data. AddConnection then registers it
        /// on the domain object and attaches the data returned by AddConnector.
        /// </summary>
        public void AddConnection()
        {
            var converterWrapper = WrapHarnessConnector(null, null);
            AddConnection(converterWrapper);
        }

        /// <summary>
        /// Each id is added to the domain object first. Only then are the connectors with those ids
        /// read back and passed to AddWrappersToCollection with pin assignment switched on.
        /// </summary>
        public void AddMultipleConnections(string[] connectorIds)
        {
            InvokeDomainMethod(() =>
            {
                foreach (string connectorId in connectorIds)
                {
                    ParentObject.AddConnector(connectorId);
                }

                var newConnectorsData = GetNewlyAssignedConnectorsData(connectorIds);

                AddWrappersToCollection(newConnectorsData, true);
            });
        }

        public void AddConnection(SchHarnessConnectionPointConnectorWrapper connectionPointConnector, int index = -1)
        {
            InvokeDomainMethod(() =>
            {
                var connectionPointData = (SchHarnessConnectionPointConnectorData)connectionPointConnector.WrappedObject;
                // The connector is created on the domain object under the wrapper's own
                // ConnectorId, and the returned connector data is stored in the wrapper's data
                // object.
                connectionPointData.SetConnectionData(ParentObject.AddConnector(connectionPointData.ConnectorId));
                // A negative index, including the default -1, appends. Any other value inserts at
                // that position.
                if (index >= 0)
                {
                    harnessConnectionPointConnectors.Insert(index, connectionPointConnector);
                }
                else
                {
                    harnessConnectionPointConnectors.Add(connectionPointConnector);
                }
            });
        }

        /// <summary>
        /// The index is taken before the change so it can be returned. It matches the index
        /// parameter of AddConnection, so a deleted wrapper can be put back where it was. A wrapper
        /// not in the collection gives -1, yet its connector is still removed from the domain
        /// object by ConnectorId.
        /// </summary>
        public int DeleteConnection(SchHarnessConnectionPointConnectorWrapper connectionPointConnector)
        {
            var itemIndex = harnessConnectionPointConnectors.IndexOf(connectionPointConnector);
            InvokeDomainMethod(() =>
            {
                if (itemIndex >= 0)
                {
                    harnessConnectionPointConnectors.RemoveAt(itemIndex);
                }
                var connectorToDelete = (SchHarnessConnectionPointConnectorData)connectionPointConnector.WrappedObject;
                // The data object is held in a ComObjectReleaser scope for the whole of the
                // RemoveConnector call.
                using (new ComObjectReleaser(connectorToDelete))
                {
                    ParentObject.RemoveConnector(connectorToDelete.ConnectorId);
                }
            });
            return itemIndex;
        }

        public void RemoveWrapper(SchHarnessConnectionPointConnectorWrapper wrapper)
        {
            DeleteConnection(wrapper);
        }

        /// <summary>
        /// Reads the domain object live rather than the cached wrappers, so the ids follow the
        /// parent's connector order even if the wrapper collection was never loaded. A new list is
        /// built on each call.
        /// </summary>
        public IReadOnlyList<string> GetAlreadyAssignedConnectorIds()
        {
            var result = new List<string>();
            var size = ParentObject.GetState_ConnectorsCount();
            for (int i = 0; i < size; i++)
            {
                var connectorId = ParentObject.GetState_Connector(i).GetState_UniqueId();
                result.Add(connectorId);
            }

            return result;
        }

        private List<SchPhysicalModelWrapper> physicalModels;

        /// <summary>
        /// Loaded once on first enumeration; CreateImageParameter and RemovePhysicalModel change
        /// this cached list. CreateImageParameter loads it if needed; RemovePhysicalModel expects
        /// PhysicalModels to have been read first, otherwise physicalModels is null.
        /// </summary>
        public IEnumerable<SchPhysicalModelWrapper> PhysicalModels => physicalModels 
            ?? (physicalModels = PhysicalModelUtils.GetPhysicalModels(ParentObject));

        /// <summary>
        /// The list is loaded before the parameter is added. This makes the new wrapper join a list
        /// that already holds the existing models, and keeps a later first read of PhysicalModels
        /// from listing it a second time.
        /// </summary>
        public ISch_ImageParameter CreateImageParameter()
        {
            physicalModels = physicalModels ?? PhysicalModelUtils.GetPhysicalModels(ParentObject);
            ISch_Parameter newParam;
            (ParentObject as IParametrizedGroup).AddImageParameter(string.Empty, string.Empty, out newParam);

            // Null is returned, and nothing is cached, when the parameter created by
            // AddImageParameter is not an ISch_ImageParameter.
            var newParameter = newParam as ISch_ImageParameter;
            if (newParameter != null)
            {
                physicalModels.Add(new SchPhysicalModelWrapper(newParameter));
                return newParameter;
            }

            return null;
        }

        public ISch_ImageParameter UpdatePhysicalModel(ISch_ImageParameter parameter, Action datamodelSetter)
        {
            ISch_ImageParameter param = null;
            // datamodelSetter runs before UpdatePhysicalModel in the same domain call, so the
            // update sees the new values. The result is null when the parent is not an
            // ISchPhysicalModelsOwner, and the cached physicalModels list is not changed here.
            InvokeDomainMethod(ParentObject, () => 
            { 
                datamodelSetter();
                param = (ParentObject as ISchPhysicalModelsOwner)?.UpdatePhysicalModel(parameter); 
            });
            return param;
        }

        public void RemovePhysicalModel(SchPhysicalModelWrapper parameter)
        {
            if (parameter == null)
                return;

            InvokeDomainMethod(ParentObject, () =>
            {
                // The cached wrapper is dropped only when the owner reports that it removed the
                // parameter. A parent that is not an ISchPhysicalModelsOwner gives null, which is
                // not true, so the cache is left as it is.
                if ((ParentObject as ISchPhysicalModelsOwner)?.RemovePhysicalModel(parameter.Parameter) == true)
                    physicalModels.Remove(parameter);
            });
        }

        public ISchDocument CurrentDocument => Document as ISchDocument;

        public IGraphicalObject WrappedGraphicalObject => ParentObject as IGraphicalObject;

        /// <summary>
        /// Null when ParentObject is null or its container is not an IGraphicalObject.
        /// </summary>
        public IGraphicalObject WrappedContainerGraphicalObject => ParentObject?.GetState_SchBasicContainer() as IGraphicalObject;

        public IGraphicalObject GetParameterByName(string parameterName)
        {
            return designatorAndCommentImplementation.GetParameterByName(parameterName);
        }

        /// <summary>
        /// Leaves both helper implementations null, so the designator and parameter members need an
        /// instance built with the other constructor.
        /// </summary>
        public SchHarnessLayoutConnectionPointDataObject()
        {
        }

        public SchHarnessLayoutConnectionPointDataObject(ISch_HarnessLayoutConnectionPoint parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
            // The designator helper gets a soft cast of the parent (null when it is not
            // ISch_HarnessDesignatorAndCommentOwner) and OnPropertyChanged as its change callback.
            designatorAndCommentImplementation = new DesignatorAndCommentDataObjectImplementation(this, parentObject as ISch_HarnessDesignatorAndCommentOwner, OnPropertyChanged);
            // A hard cast, so a parent that is not an ISch_ParametrizedGroup throws
            // InvalidCastException here.
            parametrizedGroupImplementation = new SchParametrizedGroupDataObjectImplementation(this, (ISch_ParametrizedGroup)ParentObject, IsSupportedParameter);
        }

        /// <summary>
        /// Gets the ParentObject as ISch_HarnessLayoutConnectionPoint.
        /// </summary>
        protected ISch_HarnessLayoutConnectionPoint ParentObject => base.ParentObject as ISch_HarnessLayoutConnectionPoint;

        public override int ObjectId
        {
            get { return 85; }
        }

        /// <summary>
        /// Each setter in this group writes through a domain setter and then raises
        /// OnPropertyChanged with the property's own name, so bindings refresh after the domain
        /// value has changed.
        /// </summary>
        public THarnessLayoutConnectionPointStyle Style
        {
            get { return GetStyle(); }
            set { SetStyle(value); }
        }

        public uint BorderColor
        {
            get { return GetBorderColor(); }
            set { SetBorderColor(value); }
        }

        public string Designator
        {
            get { return GetDesignator(); }
            set { SetDesignator(value); }
        }

        private THarnessLayoutConnectionPointStyle GetStyle()
        {
            return ParentObject.GetState_Style();
        }

        private void SetStyle(THarnessLayoutConnectionPointStyle newValue)
        {
            this.CallDomainSetter(val => ParentObject.SetState_Style(val), newValue);
            OnPropertyChanged("Style");
        }

        private uint GetBorderColor()
        {
            return ParentObject.GetState_BorderColor();
        }

        private void SetBorderColor(uint newValue)
        {
            this.CallDomainSetter(val => ParentObject.SetState_BorderColor(val), newValue);
            OnPropertyChanged("BorderColor");
        }

        private string GetDesignator()
        {
            return designator.GetState_Text();
        }

        /// <summary>
        /// The designator parameter object is handed to WrapAndCallDomainSetter along with the
        /// setter, and the setter casts the boxed value back to string before writing it as the
        /// parameter's text.
        /// </summary>
        private void SetDesignator(string newValue)
        {
            WrapAndCallDomainSetter(designator, val => designator.SetState_Text((string)val), newValue);
            OnPropertyChanged("Designator");
        }
    }
}
