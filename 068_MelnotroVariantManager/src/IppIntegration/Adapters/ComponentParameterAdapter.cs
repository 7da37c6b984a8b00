/*
 * Presents one component parameter of a variant cell to the integration layer, pairing the
 * component's original parameter with the variant part's own copy, which may be null. Reads choose
 * between the two by the part's VariationKind. A write on a part equal to VariantPart.Fitted first
 * has the repository create an alternate fitted part, rebinds the parameter to it, stores the
 * value and announces the variation change through the messenger. The list of allowed values is
 * loaded from the repository on first request and cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.VariantManager.Contracts.DataModel;
using Melnotro.VariantManager.Contracts.DataModel.Enums;
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using Melnotro.VariantManager.Contracts.Repositories;
using Melnotro.VariantManager.Contracts.Integration;
using Melnotro.VariantManager.DataModel.Objects;
using Melnotro.VariantManager.UI.Messages;
using Infrastructure.Messaging.Interfaces;
namespace Melnotro.VariantManager.IppIntegration.Adapters
{
    internal class ComponentParameterAdapter : IComponentParameter
    {
        private IVariantManagerRepository repository;

        private IVariant sourceVariant;

        private IVariantComponent component;

        private IVariantPart variantPart;
        
        /// <summary>
        /// The component's own parameter; it is null for a parameter that exists only on a
        /// fit-varied part.
        /// </summary>
        private IParameter originalParameter;

        /// <summary>
        /// The variant part's parameter; null when the part has no parameter of this name.
        /// </summary>
        private IParameter parameter;

        private IMessenger messenger;
        /// <summary>
        /// Null until the first entity request, then the cached list, which is not reloaded
        /// afterwards.
        /// </summary>
        private List<string> parameterEntities;

        public event EventHandler OnParameterValueChanged;

        public ComponentParameterAdapter(
            IVariantManagerRepository repository, 
            IVariantComponent component,
            IVariant sourceVariant,
            IVariantPart variantPart,
            IParameter parameter,
            IParameter originalParameter,
            IMessenger messenger)
        {            
            this.component = component;
            this.sourceVariant = sourceVariant;
            this.repository = repository;
            this.variantPart = variantPart;
            this.parameter = parameter;
            this.messenger = messenger;
            this.originalParameter = originalParameter;

        }

        public string GetState_Name()
        {
            return originalParameter?.Name ?? parameter.Name;
        }

        public string GetState_OriginalValue()
        {
            return originalParameter?.Value ?? string.Empty;
        }

        /// <summary>
        /// A not-fitted part shows an empty value, an alternate fitted part without its own
        /// parameter shows the original value, and otherwise the part's value is shown, null when
        /// it has none.
        /// </summary>
        public string GetState_Value()
        {
            if (variantPart?.Kind == VariationKind.NotFitted)
            {
                return string.Empty;
            }

            if (variantPart?.Kind == VariationKind.AlternateFitted && parameter == null)
            {
                return GetState_OriginalValue();
            }

            return parameter?.Value;
        }

        public void SetState_Value(object value)
        {
            if (variantPart == null)
            {
                return;
            }

            bool isChangeVariation = false;
            IVariantPart targetVariantPart = variantPart;
            // Editing a plainly fitted part turns it into an alternate fitted part for this
            // component and variant, and the parameter is then looked up on the new part by the
            // original name.
            if (Equals(variantPart, VariantPart.Fitted))
            {
                targetVariantPart = this.repository.CreateAlternateFittedPart(this.component, this.sourceVariant);
                this.parameter = this.repository.GetParameterByName(targetVariantPart, this.originalParameter.Name);
                isChangeVariation = true;
            }

            this.repository.SetParameterValue(this.originalParameter, targetVariantPart, this.parameter, value);
            // Listeners hear of the new value before the variation change message goes out.
            OnParameterValueChanged?.Invoke(this, EventArgs.Empty);

            if (isChangeVariation)
            {
                this.messenger.Send(new ComponentVariationChanged(this, this.component, this.sourceVariant, targetVariantPart));
            }
        }

        public VariantParameterType GetState_ParameterType()
        {
            // Falls back from the part's type to the original's, then to the enum default.
            return parameter?.Type ?? originalParameter?.Type ?? default(VariantParameterType);
        }

        public bool GetState_IsEditable()
        {
            if (GetState_IsNotFittedVariant())
            {
                return false;
            }

            // A fit-varied part without its own parameter offers nothing to edit.
            if (variantPart?.Kind == VariationKind.FitVaried && parameter == null)
            {
                return false;
            }

            return true;
        }

        public bool GetState_IsNotFittedVariant()
        {
            return variantPart?.Kind == VariationKind.NotFitted;
        }

        public IParameter GetOriginalParameter()
        {
            return originalParameter;
        }

        public int GetState_ParameterEntitiesCount()
        {
            if (parameterEntities == null)
            {
                LoadParameterEntities();
            }

            return parameterEntities.Count;
        }

        public string GetState_ParameterEntity(int index)
        {
            if (parameterEntities == null)
            {
                LoadParameterEntities();
            }

            int entitiesCount = GetState_ParameterEntitiesCount();
            // Valid indexes run from 0 to count minus 1; with 3 entities, index 3 or -1 returns
            // null.
            if (index > entitiesCount - 1 || index < 0)
            {
                return null;
            }

            return parameterEntities[index];
        }

        private void LoadParameterEntities()
        {
            // Entities are requested for the variant part when there is one, else for the
            // component's base component, and for the part's parameter, else the original.
            this.parameterEntities = this.repository
                .GetParameterEntities((IComponent) this.variantPart ?? this.component.Component, parameter ?? originalParameter)
                .ToList();
        }
    }
}
