namespace Melnotro.Sch.SignalCreator.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Melnotro.Sch.Core.Design;
    using Melnotro.Sch.Interfaces.Objects;

    /// <summary>
    /// A parameter of a compiled object: a copy of the sheet's parameter (or a virtual one built
    /// from the object's data), whose value may be overridden or evaluated by the compiler.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{Name} = {Value}")]
    public class ParameterInfo
    {
        private readonly List<(string, string)> variedValues = new List<(string, string)>();
        private string overrideRawValue;

        public ParameterInfo(string name, string formula, string value, string uniqueId, string description,
            bool isVisible, bool isVirtual, bool allowLibSync, bool allowDbSync)
        {
            this.Name = name;
            this.Formula = formula;
            this.Value = value;
            this.UniqueId = uniqueId;
            this.Description = description;
            this.IsVisible = isVisible;
            this.IsVirtual = isVirtual;
            this.AllowLibSync = allowLibSync;
            this.AllowDbSync = allowDbSync;
        }

        public ParameterInfo(string name, string value)
            : this(name, string.Empty, value, string.Empty, string.Empty, false, false, true, true)
        {
        }

        public ParameterInfo(Parameter parameter, bool isVirtual = false)
            : this(parameter.Name, string.Empty, parameter.Value, parameter.SchData?.GetUniqueId() ?? string.Empty, parameter.Description,
                   !(parameter.SchData?.GetIsHidden() ?? true), isVirtual, true, true)
        {
            this.ParameterData = parameter.SchData;
        }

        public ParameterInfo(ParameterInfo other)
            : this(other.Name, other.Formula, other.Value, other.UniqueId, other.Description, other.IsVisible, other.IsVirtual, other.AllowLibSync, other.AllowDbSync)
        {
            this.ParameterData = other.ParameterData;
        }

        public string Name { get; }

        /// <summary>
        /// Gets the formula the value was evaluated from, or an empty string.
        /// </summary>
        public string Formula { get; }

        public string Value { get; private set; }

        public string UniqueId { get; }

        public string Description { get; }

        public bool IsVisible { get; }

        /// <summary>
        /// Gets whether the parameter is derived from the object's data (Comment, Description,
        /// Library Reference, model names...) rather than one of its own parameters.
        /// </summary>
        public bool IsVirtual { get; private set; }

        public bool AllowLibSync { get; }

        public bool AllowDbSync { get; }

        /// <summary>
        /// Gets the sheet's parameter object, or null for a parameter that has none.
        /// </summary>
        public ISchDataParameter ParameterData { get; private set; }

        /// <summary>
        /// Gets the value as the design database stores it: the overriding raw value when one is set.
        /// </summary>
        public string RawValue => this.overrideRawValue ?? this.Value;

        /// <summary>
        /// Gets the values the parameter takes in project variants, as (variant name, value).
        /// </summary>
        public IReadOnlyList<(string, string)> VariedValues => this.variedValues;

        /// <summary>
        /// Gets whether the parameter is one of the system parameters (Comment, Description, Footprint...).
        /// </summary>
        public bool IsSystemParameter() => RT_Workspace.Consts.cSystemParameterNames.Values.Contains(this.Name, StringComparer.OrdinalIgnoreCase);

        public void AddVariedValue(string variantName, string value) => this.variedValues.Add((variantName, value));

        public void SetValue(string value) => this.Value = value;

        public void SetOverrideRawValue(string rawValue) => this.overrideRawValue = rawValue;

        public void SetIsVirtual(bool isVirtual) => this.IsVirtual = isVirtual;

        public void SetParameterData(ISchDataParameter parameterData) => this.ParameterData = parameterData;
    }
}
