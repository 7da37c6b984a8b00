using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Utils;
using Rt_Schematic;
using RT_SchDataModel;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// Represents an implementation adapter, which adapts an SCH data object to an <see cref="IComponentImplementation"/>.
    /// </summary>
    public class ComponentImplementationAdapter : ImplementationBaseAdapter
    {
        #region private fields
        
        // Holds an original implementation object which provides access to implementation information.
        private readonly ISchDataImplementation implementation;
        /// <summary>
        /// Initialized from the implementation's handle but replaceable with SetSchHandle or
        /// cleared by Replicate, so it can differ from implementation.GetHandle().
        /// </summary>
        private string schHandle;
        /// <summary>
        /// Cached port map, built on first DM_PortMap call; an empty result is rebuilt on every
        /// call.
        /// </summary>
        private string portMap;
        #endregion

        #region constructor

        /// <summary>
        /// Reads the handle from the implementation itself; Replicate uses the private overload to
        /// supply a different handle.
        /// </summary>
        public ComponentImplementationAdapter(Layer3Id id, ISchDataImplementation implementation, PartAdapter part, Func<IDocument> ownerDocumentProvider)
            : this(id, implementation, implementation.GetHandle(), part, ownerDocumentProvider)
        {
        }

        private ComponentImplementationAdapter(Layer3Id id, ISchDataImplementation implementation, string schHandle,
            PartAdapter part, Func<IDocument> ownerDocumentProvider)
            : base(id, part, ownerDocumentProvider)
        {
            this.implementation = implementation;
            this.schHandle = schHandle;
        }
        #endregion

        #region protected methods

        protected override List<ParameterAdapter> CollectParameters()
        {
            var origPartInfo = Part.PartInfo;
            var projectAdapter = Part.OwnerDocument.Project;
            var porjData = projectAdapter.ProjectData;
            // The schematic is looked up from the part's project data so formulas are evaluated in
            // the sheet and hierarchy context where the part is placed.
            var schemData = origPartInfo.Part.GetSchematic(porjData.Schematics);
            var parameterAdapters = new List<ParameterAdapter>();

            CollectParametersFromSchDataContainer(parameterAdapters, TObjectId.eObj_Implementation, DataModelUtils.CollectParameters(implementation),
                porjData, schemData, origPartInfo.HierarchyPath, projectAdapter.ProjectOptions, projectAdapter.Annotations, projectAdapter.OrigProjectProvider);
            // Sorted so that parameter order does not depend on the order of the collected
            // parameter map.
            parameterAdapters.Sort(ParameterAdapter.Compare);
            
            return parameterAdapters;
        }

        /// <summary>
        /// Creates a list of adapters for datafile links.
        /// </summary>
        /// <returns>The list of datafile link adapters.</returns>
        protected override List<ModelDataFileLinkBaseAdapter> CollectDatafileLinks()
        {
            var result = new List<ModelDataFileLinkBaseAdapter>();
            var fileLinkList = implementation.GetDatafileLinkList();

            for (int i = 0, count = fileLinkList.GetCount(); i < count; i++)
            {
                var fileLink = fileLinkList.GetItem(i);
                result.Add(new ModelDataFileLinkAdapter(fileLink));
            }

            return result;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Sets a new sch handle to the implementation.
        /// </summary>
        /// <param name="schHandle">New sch handle value.</param>
        public void SetSchHandle(string schHandle)
        {
            this.schHandle = schHandle;
        }

        /// <summary>
        /// [DDM Interface] Gets the SchToPcb Unique ID of the implementation.
        /// </summary>
        /// <returns>The DDM SchToPcb Unique ID of the implementation.</returns>
        public override string DM_SchHandle()
        {
            return schHandle;
        }

        /// <summary>
        /// [DDM Interface] Calculates the parameter value.
        /// </summary>
        /// <param name="argParameter">The parameter to calculates.</param>
        /// <returns>The calculated value of the parameter.</returns>
        public override string DM_CalculateParameterValue(IParameter argParameter)
        {
            var partInfo = Part.PartInfo;
            var projectAdapter = Part.OwnerDocument.Project;
            var projectData = projectAdapter.ProjectData;
            var schematicData = partInfo.Part.GetSchematic(projectData.Schematics);
            // Parameters.Value supplies the sibling parameters that formula references can use
            // during evaluation.
            return GetCalculatedParameterValue(argParameter, GetObjectId(), Parameters.Value, projectData, schematicData, partInfo.HierarchyPath, projectAdapter.ProjectOptions,
                projectAdapter.Annotations, projectAdapter.OrigProjectProvider);
        }

        public override ISchDataObject GetSourceObject()
        {
            return implementation;
        }

        #region IComponentImplementation

        /// <summary>
        /// [DDM/Implementation Interface] Gets a model description.
        /// </summary>
        /// <returns>A description of model.</returns>
        public override string DM_Description()
        {
            return implementation.GetDescription();
        }

        /// <summary>
        /// [DDM/Implementation Interface] Gets the model name of the implementation.
        /// </summary>
        /// <returns>A model name.</returns>
        public override string DM_ModelName()
        {
            return implementation.GetModelName();
        }

        /// <summary>
        /// [DDM/Implementation Interface] Gets the model type.
        /// </summary>
        /// <returns>The model type.</returns>
        public override string DM_ModelType()
        {
            return implementation.GetModelType();
        }

        /// <summary>
        /// [DDM/Implementation Interface] Gets a value indicating whether the model is embedded or not.
        /// </summary>
        /// <returns>The value indicating whether the model is embedded.</returns>
        public override bool DM_IntegratedModel()
        {
            return implementation.GetIntegratedModel();
        }

        /// <summary>
        /// [DDM/Implementation Interface] Gets a value indicating whether the models is current.
        /// </summary>
        /// <returns>If true, then implementation is an current implementation.</returns>
        public override bool DM_IsCurrent()
        {
            return implementation.GetIsCurrent();
        }

        /// <summary>
        /// [DDM/Implementation Interface] Gets the ordered "|" separated list of PIN index to PAD index.
        /// </summary>
        /// <returns>The port map string, for MODEL_PORTS</returns>
        public override string DM_PortMap()
        {
            if (string.IsNullOrEmpty(portMap))
            {
                // Pin ids are passed in component pin order so the map lists pads in that order.
                // Any map type other than SchDataImplementationMap yields null, which is
                // recomputed on the next call.
                portMap = (implementation.GetMap() as SchDataImplementationMap)?.MapAsString(Part.GetOwnerComponent().Pins.Select(p => p.DM_Id()));
            }

            return portMap;
        }

        /// <summary>
        /// [DDM/Implementation Interface] Gets a value indicating whether the implementation is using a Component library
        /// definition for its pin map.
        /// </summary>
        /// <returns>Returns <c>True</c> if the implementation is using a Component library definition for its pin map.</returns>
        public override bool DM_UseComponentLibrary()
        {
            return implementation.GetUseComponentLibrary();
        }

        /// <summary>
        /// [DDM/Implementation Interface] Sets a value indicating whether the implementation is using a Component
        /// library definition for its pin map.
        /// </summary>
        /// <param name="value">Returns <c>True</c> if the implementation is using a Component library definition for its pin map; returns <c>False</c> otherwise.</param>
        public override void DM_SetUseComponentLibrary(bool value)
        {
            implementation.SetUseComponentLibrary(value);
        }

        /// <summary>
        /// [DDM/Implementation Interface] Gets a reference to new Model item GUID.
        /// </summary>
        /// <returns><c>Non-empty defined GUID of new model item</c> GUID string.</returns>
        public override string GetModelItemGUID()
        {
            return implementation.GetModelItemGUID();
        }


        /// <summary>
        /// [DDM/Implementation Interface] Gets a reference to new Model Vault GUID.
        /// </summary>
        /// <returns><c>Non-empty defined GUID of new model vault</c> GUID string.</returns>
        public override string GetModelVaultGUID()
        {
            return implementation.GetModelVaultGUID();
        }

        /// <summary>
        /// [DDM/Implementation Interface] Gets a reference to new Model Revision GUID.
        /// </summary>
        /// <returns><c>Non-empty defined GUID of new model revision</c> GUID string.</returns>
        public override string GetModelRevisionGUID()
        {
            return implementation.GetModelRevisionGUID();
        }

        /// <summary>
        /// Clones the implementation.
        /// </summary>
        /// <param name="sourceDocument">The document to which a component with implementations belongs.</param>
        /// <param name="clearSchEntity">If this parameter is <c>true</c>, a port map handle creed will be empty.</param>
        /// <param name="part">The part to which a component with implementations belongs.</param>
        /// <returns>A new component implementation.</returns>
        public override IComponentImplementation Replicate(IDocument sourceDocument, bool clearSchEntity, PartAdapter part)
        {
            // clearSchEntity gives the copy an empty handle instead of sharing this one.
            var newSchHandle = clearSchEntity ? string.Empty : schHandle;
            // The copy gets a new id and a replicated data object; the port map cache is not
            // carried over. When no part is passed, the copy is attached to this adapter's part.
            return new ComponentImplementationAdapter(
                Layer3Id.Create(),
                implementation.Replicate() as ISchDataImplementation, 
                newSchHandle, 
                part ?? Part, () => sourceDocument);
        }

        /// <summary>
        /// Sets a value indicating whether the implementation is current. This is the model that is used to link to the parent component pin. 
        /// </summary>
        /// <param name="value">Returns <c>True</c> if the implementation is current; returns <c>False</c> otherwise.</param>
        public override void SetIsCurrent(bool value)
        {
            implementation.SetIsCurrent(value);
        }

        /// <summary>
        /// Takes the model name, type, description and current flag of a host implementation into
        /// the data object; clearSchEntity empties the handle, as Replicate does.
        /// </summary>
        public override void CopyFrom(ISch_Implementation sourceImplementation, bool clearSchEntity)
        {
            implementation.SetModelName(sourceImplementation.GetState_ModelName());
            implementation.SetModelType(sourceImplementation.GetState_ModelType());
            implementation.SetDescription(sourceImplementation.GetState_Description());
            implementation.SetIsCurrent(sourceImplementation.GetState_IsCurrent());
            portMap = null;
            if (clearSchEntity)
            {
                schHandle = string.Empty;
            }
        }
        #endregion
        #endregion
    }
}
