using System;
using System.Linq;
using RT_PropertiesDataModel;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects
{
    /// <summary>
    /// The net an object stands on, for the properties panel of wires, ports and sheet entries: its
    /// names, colour, parameters, rules and classes, read from the net properties that the
    /// compiled document gives for the object's handle. Parameters, rules and classes are edited in
    /// the parameter set attached to the net; without one the net is read-only.
    /// </summary>
    public class SchNetRelatedDataObject
    {
        private const string RuleParameterName = "Rule";
        private const string HighSpeedRuleKind = "SignalStimulus";
        private const string PowerNetRuleKind = "SupplyNets";

        private readonly SchGraphicalObjectDataObject ownerObject;
        private readonly INetProperties netProperties;

        public SchParameterWrapperCollection NetParameters { get; }
        public SchParameterWrapperCollection NetRules { get; }
        public SchParameterWrapperCollection NetClasses { get; }

        public SchNetRelatedDataObject(SchGraphicalObjectDataObject ownerObject, ISch_BasicContainer parentObject)
        {
            this.ownerObject = ownerObject;
            this.netProperties = GetNetProperties(parentObject);
            NetParameters = new SchParameterWrapperCollection(new[] { ownerObject });
            NetRules = new SchParameterWrapperCollection(new[] { ownerObject });
            NetClasses = new SchParameterWrapperCollection(new[] { ownerObject });
            LoadParameters();
        }

        /// <summary>
        /// Documents of the free documents project are asked directly; others through their
        /// project's flattened document, where the nets of the whole design are known.
        /// </summary>
        private static INetProperties GetNetProperties(ISch_BasicContainer parentObject)
        {
            var path = parentObject?.GetState_OwnerSchDocument()?.GetState_DocumentName();
            var handle = parentObject?.GetState_Handle();
            var workspace = EDP.GlobalVars.EDPWorkspace;
            var document = string.IsNullOrEmpty(path) || handle == null ? null : workspace?.DM_GetDocumentFromPath(path);
            if (document == null)
            {
                return null;
            }

            var project = document.DM_Project();
            return project == null || project == workspace.DM_FreeDocumentsProject() ?
                document.DM_GetNetProperties(handle) :
                project.DM_DocumentFlattened()?.DM_GetNetProperties(handle);
        }

        private ISch_ParameterSet ParameterSet => netProperties?.GetParameterSet() as ISch_ParameterSet;

        public bool IsReadOnly => ParameterSet == null;

        public bool IsPhysicalColorReadOnly => netProperties == null;

        public uint PhysicalColor
        {
            get => netProperties?.GetNetColor() ?? 0;
            set => netProperties?.SetCustomNetColor(value);
        }

        public string PhysicalName => netProperties?.GetLocalName() ?? string.Empty;

        public string NetName => netProperties?.GetGlobalName() ?? string.Empty;

        /// <summary>Whether a Constraint Manager class may take the name; false without a net.</summary>
        public bool IsConstraintClassNameValid(string className) => netProperties?.IsConstraintObjectNameValid(className) ?? false;

        public string GetDifferentialPairName() => netProperties?.GetDifferentialPairName() ?? string.Empty;

        public bool HighSpeed
        {
            get => netProperties?.IsHighSpeedNet() ?? false;
            set => SetRuleOfKind(HighSpeedRuleKind, value);
        }

        public double HighSpeedValue
        {
            get => GetRuleValue(HighSpeedRuleKind);
            set => SetRuleValue(HighSpeedRuleKind, value);
        }

        public bool PowerNet
        {
            get => netProperties?.IsPowerNet() ?? false;
            set => SetRuleOfKind(PowerNetRuleKind, value);
        }

        public double PowerNetValue
        {
            get => GetRuleValue(PowerNetRuleKind);
            set => SetRuleValue(PowerNetRuleKind, value);
        }

        /// <summary>
        /// Adds the parameter to the net's parameter set; null when the net has none.
        /// </summary>
        public SchParameterWrapper AddParameter(string name, string value)
        {
            var parameterSet = ParameterSet;
            if (parameterSet == null)
            {
                return null;
            }

            ISch_Parameter parameter = null;
            ownerObject.InvokeDomainMethod(parameterSet, () => parameterSet.Add_Parameter(name, value, out parameter));
            LoadParameters();
            return parameter == null ? null : Wrap(parameter, false, parameterSet);
        }

        public SchParameterWrapper AddParameterCopy(SchParameterWrapper parameter)
        {
            var wrapper = AddParameter(parameter?.Name, parameter?.Value);
            if (wrapper != null && parameter.WrappedObject is ISch_Parameter source && wrapper.WrappedObject is ISch_Parameter copy)
            {
                ownerObject.InvokeDomainMethod(ParameterSet, () => copy.SetState_Description(source.GetState_Description()));
            }

            return wrapper;
        }

        /// <summary>
        /// Opens the rule's own editor; the lists are read again once it is closed with OK.
        /// </summary>
        public bool EditRule(SchParameterWrapper parameter)
        {
            var edited = (parameter?.WrappedObject as SCHInterfaces.IBasicContainer)?.Import_FromUser() ?? false;
            if (edited)
            {
                LoadParameters();
            }

            return edited;
        }

        public void RemoveWrapper(SchParameterWrapper wrapper)
        {
            var parameterSet = ParameterSet;
            if (parameterSet == null || wrapper?.WrappedObject is not ISch_Parameter parameter)
            {
                return;
            }

            ownerObject.InvokeDomainMethod(parameterSet, () => parameterSet.Remove_Parameter(parameter));
            LoadParameters();
        }

        private void LoadParameters()
        {
            Load(NetParameters, netProperties == null ? 0 : netProperties.GetParametersCount(), i => netProperties.GetParameter(i));
            Load(NetRules, netProperties == null ? 0 : netProperties.GetRulesCount(), i => netProperties.GetRule(i));
            Load(NetClasses, netProperties == null ? 0 : netProperties.GetClassesCount(), i => netProperties.GetClass(i));
        }

        private void Load(SchParameterWrapperCollection collection, int count, Func<int, IParameterProperties> getParameter)
        {
            collection.Clear();
            for (var i = 0; i < count; i++)
            {
                var parameterProperties = getParameter(i);
                collection.Add(Wrap(parameterProperties.GetParameter(), parameterProperties.IsReadOnly(), parameterProperties.GetParameterSet() as ISch_ParameterSet));
            }
        }

        private SchParameterWrapper Wrap(object parameter, bool isReadOnly, ISch_ParameterSet parameterSet)
        {
            return new SchParameterWrapper(parameter, isReadOnly, parameterSet, ownerObject as IWrapperGroupEditDataObject<SchParameterWrapper>);
        }

        /// <summary>
        /// The net rule of the kind, found by the RULEKIND field of its text.
        /// </summary>
        private ISch_Parameter FindRule(string ruleKind)
        {
            for (var i = 0; i < NetRules.Count; i++)
            {
                if (((SchParameterWrapper)NetRules[i]).WrappedObject is ISch_Parameter rule &&
                    string.Equals(GetField(rule.GetState_Text(), "RULEKIND"), ruleKind, StringComparison.OrdinalIgnoreCase))
                {
                    return rule;
                }
            }

            return null;
        }

        /// <summary>
        /// Turning a flag on adds a net rule of its kind to the net's parameter set; turning it off
        /// removes that rule.
        /// </summary>
        private void SetRuleOfKind(string ruleKind, bool isSet)
        {
            var rule = FindRule(ruleKind);
            if (isSet && rule == null)
            {
                AddParameter(RuleParameterName, "RULEKIND=" + ruleKind);
            }
            else if (!isSet && rule != null && ParameterSet is ISch_ParameterSet parameterSet)
            {
                ownerObject.InvokeDomainMethod(parameterSet, () => parameterSet.Remove_Parameter(rule));
                LoadParameters();
            }
        }

        private double GetRuleValue(string ruleKind)
        {
            var text = FindRule(ruleKind)?.GetState_Text();
            return double.TryParse(text == null ? null : GetField(text, "VALUE"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var value) ? value : 0;
        }

        /// <summary>
        /// Writes the value into the VALUE field of the rule of the kind, which must exist.
        /// </summary>
        private void SetRuleValue(string ruleKind, double value)
        {
            var rule = FindRule(ruleKind);
            if (rule == null || ParameterSet is not ISch_ParameterSet parameterSet)
            {
                return;
            }

            // The rule's other fields stay as they are.
            var fields = rule.GetState_Text().Split('|').Where(pair => GetField(pair, "VALUE") == null)
                .Concat(new[] { "VALUE=" + value.ToString(System.Globalization.CultureInfo.InvariantCulture) });
            ownerObject.InvokeDomainMethod(parameterSet, () => rule.SetState_Text(string.Join("|", fields)));
        }

        private static string GetField(string text, string name)
        {
            foreach (var pair in (text ?? string.Empty).Split('|'))
            {
                var separatorIndex = pair.IndexOf('=');
                if (separatorIndex > 0 && pair.Substring(0, separatorIndex).Trim().Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    return pair.Substring(separatorIndex + 1).Trim();
                }
            }

            return null;
        }
    }
}
