/*
 * Holds a part's model implementation as plain values instead of reading them from a schematic
 * object, so every DM_ getter returns what was last set, copied in or replicated. CopyFrom fills
 * the values from a host ISch_Implementation, and Replicate builds a separate adapter with the
 * same values bound to another part and document.
 */
using System;
using Melnotro.Sch.SignalCreator.Model;
using Rt_Schematic;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// A model implementation of a part that no schematic implementation object stands behind (the
    /// "Sub-Project" model of a part that is a sheet): it keeps the values given to it.
    /// </summary>
    public class ComponentStaticImplementationAdapter : ImplementationBaseAdapter
    {
        public ComponentStaticImplementationAdapter(Layer3Id id, PartAdapter part, Func<IDocument> ownerDocumentProvider)
            : base(id, part, ownerDocumentProvider)
        {
        }

        public string Description { get; set; } = string.Empty;

        public string ModelName { get; set; } = string.Empty;

        public string ModelType { get; set; } = string.Empty;

        public string PortMap { get; set; } = string.Empty;

        public bool IsCurrent { get; set; } = true;

        public bool UseComponentLibrary { get; set; }

        public override string DM_Description() => Description;

        public override string DM_ModelName() => ModelName;

        public override string DM_ModelType() => ModelType;

        public override string DM_PortMap() => PortMap;

        public override bool DM_IsCurrent() => IsCurrent;

        public override void SetIsCurrent(bool value) => IsCurrent = value;

        public override bool DM_UseComponentLibrary() => UseComponentLibrary;

        public override void DM_SetUseComponentLibrary(bool value) => UseComponentLibrary = value;

        /// <summary>
        /// The model item, vault and revision GUIDs are always empty, because no stored model
        /// stands behind this implementation.
        /// </summary>
        public override string GetModelItemGUID() => string.Empty;

        public override string GetModelVaultGUID() => string.Empty;

        public override string GetModelRevisionGUID() => string.Empty;

        /// <summary>Takes the name, type, description, current flag and parameters of a host implementation.</summary>
        public override void CopyFrom(ISch_Implementation implementation, bool clearSchEntity)
        {
            Description = implementation.GetState_Description();
            ModelName = implementation.GetState_ModelName();
            ModelType = implementation.GetState_ModelType();
            IsCurrent = implementation.GetState_IsCurrent();
            // A null name list from the host counts as empty. Parameters are appended to whatever
            // this adapter already holds. PortMap and UseComponentLibrary are left unchanged, and
            // clearSchEntity is not read.
            foreach (var parameterName in implementation.GetState_ParameterNames() ?? new string[0])
            {
                DM_AddParameterBase(parameterName, implementation.GetState_ParameterValue(parameterName));
            }
        }

        public override IComponentImplementation Replicate(IDocument sourceDocument, bool clearSchEntity, PartAdapter part)
        {
            // The copy gets a fresh id. A null part falls back to this adapter's Part, and the
            // copy's owner document is always the given sourceDocument, not this adapter's
            // document.
            var copy = new ComponentStaticImplementationAdapter(Layer3Id.Create(), part ?? Part, () => sourceDocument)
            {
                Description = Description,
                ModelName = ModelName,
                ModelType = ModelType,
                PortMap = PortMap,
                IsCurrent = IsCurrent,
                UseComponentLibrary = UseComponentLibrary
            };
            // Parameters are re-added on the copy by name and value, in index order.
            for (int i = 0; i < DM_ParameterCount(); i++)
            {
                var parameter = DM_Parameters(i);
                copy.DM_AddParameterBase(parameter.DM_Name(), parameter.DM_Value());
            }

            return copy;
        }
    }
}
