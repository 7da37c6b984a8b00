/*
 * Wraps one parameter of a variant for the integration layer; name and value writes go through the
 * repository, and each accepted write raises OnParameterChanged, which VariantEntityAdapter turns
 * into a properties refresh.
 */
using Melnotro.VariantManager.Contracts.Repositories;
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using Melnotro.VariantManager.Contracts.Integration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.VariantManager.IppIntegration.Adapters
{
    internal class VariantParameterAdapter : IVariantParameter
    {
        private readonly IVariantManagerRepository repository;
        private readonly IVariant variant;

        private readonly IParameter parameter;

        public event EventHandler OnParameterChanged;

        public VariantParameterAdapter(IVariantManagerRepository repository, IVariant variant, IParameter parameter)
        {
            this.variant = variant;
            this.repository = repository;
            this.parameter = parameter;
        }

        public string GetState_Name()
        {
            return parameter.Name;
        }

        public void SetState_Name(string name)
        {
            // Names of the variant's other parameters, compared case-sensitively; excluding this
            // parameter by reference lets it keep its own name.
            var variantParams =
                new HashSet<string>(
                    variant.Parameters.Where(param => param != parameter).Select(param => param.Name));
            if (variantParams.Contains(name))
            {
                // A clash is dropped silently, with no repository write and no event.
                return;
            }

            repository.SetVariantParameterName(parameter, name);
            OnParameterChanged?.Invoke(this, EventArgs.Empty);
        }

        public string GetState_Value()
        {
            return parameter.Value;
        }

        public void SetState_Value(string value)
        {
            repository.SetVariantParameterValue(parameter, value);
            OnParameterChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// VariantEntityAdapter passes this object to the repository when deleting the parameter.
        /// </summary>
        public IParameter GetSourceObject()
        {
            return parameter;
        }
    }
}
