/*
 * Wraps a schematic directive (a parameter set, differential pair, probe or No ERC object) as a
 * net item, so the compiled design can read its kind, parameters and error suppression settings.
 * Parameters are gathered lazily: on first request the directive's own entries are loaded into a
 * ParametersProvider, formulas are evaluated against the owning project and schematic, rule values
 * may be rewritten to carry the net class names, and the result is wrapped and sorted once. Every
 * parameter accessor shares that single cached list. The No ERC queries read straight from the
 * directive object and give neutral defaults for other directive kinds.
 */
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Utils;
using System.Collections.Generic;
using System.Linq;
using Rt_Schematic;
using RT_SchDataModel;
using RT_Workspace;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.SignalCreator.Project;
using System;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Compilation.Adapters
{
    public class NetItemDirectiveAdapter : NetItemAdapter
    {
        /// <summary>
        /// Built on first access, so OwnerDocument and its Project must be reachable by then; all
        /// later reads reuse the same list.
        /// </summary>
        private readonly System.Lazy<IReadOnlyList<ParameterAdapter>> parameters;
        /// <summary>
        /// Hides the base Info with a typed view; this yields null if the stored info is not an
        /// ObjectInfo.
        /// </summary>
        public new ObjectInfo Info => base.Info as ObjectInfo;

        public DirectiveObject DirectiveObject { get; }
        public DirectiveDataAdapter DirectiveData { get; }

        public NetItemDirectiveAdapter(Layer3Id id, HierarchyPath hierarchyPath, ObjectInfo info,
            Func<Layer2Id, HierarchyPath, DocumentAdapter> ownerDocumentProvider, Func<BaseObjectInfo, string> idProvider,
            DirectiveObject directiveObject)
            : base(id, hierarchyPath, info, ownerDocumentProvider, idProvider)
        {
            DirectiveObject = directiveObject;
            DirectiveData = new DirectiveDataAdapter(this);
            parameters = new System.Lazy<IReadOnlyList<ParameterAdapter>>(CollectParameters);
        }

        /// <summary>
        /// Copies the hierarchy path, info and owner document provider from another adapter but
        /// uses an id provider that always returns an empty string.
        /// </summary>
        public NetItemDirectiveAdapter(Layer3Id id, NetItemDirectiveAdapter other, DirectiveObject directiveObject) : this(id,
            other.HierarchyPath, other.Info, other.GetOwnerDocumentProvider(),
            baseObjectInfo => string.Empty, directiveObject)
        { }

        /// <summary>
        /// Fills the provider from the directive, evaluates formulas, then wraps each map entry in
        /// a ParameterAdapter with a fresh id and sorts the list with ParameterAdapter.Compare.
        /// </summary>
        private IReadOnlyList<ParameterAdapter> CollectParameters()
        {
            var parametersProvider = new ParametersProvider(DirectiveObject.GetDirectiveType(), GetCompilationType());
            var project = OwnerDocument.Project;

            // Only parameter sets and probes add entries here; any other directive, such as No
            // ERC, gets just what the provider holds when it is created.
            switch (DirectiveObject)
            {
                case ParameterSetBase parameterSetBase:
                    {
                        AddParametersFromParameterSetBase(parameterSetBase, parametersProvider,
                          out var netClassParameters, out var ruleParameters
                       );

                        // Evaluation must come after every entry is added, so formulas can refer
                        // to the directive's other parameters.
                        FormulaEvaluatorUtils.Evaluate(parametersProvider, project.ProjectData, OwnerDocument.Schematic,
                            HierarchyPath, project.ProjectOptions, project.Annotations, project.OrigProjectProvider
                        );

                        // Runs after evaluation, so the override is built from the evaluated net
                        // class values.
                        OverrideRuleParametersRawValuesIfRequired(netClassParameters, ruleParameters);
                        break;
                    }
                case Probe probe:
                    {
                        AddParametersFromProbe(probe, parametersProvider);

                        FormulaEvaluatorUtils.Evaluate(parametersProvider, project.ProjectData, OwnerDocument.Schematic,
                            HierarchyPath, project.ProjectOptions, project.Annotations, project.OrigProjectProvider
                        );
                        break;
                    }
            }

            var parameters = new List<ParameterAdapter>();
            foreach (var parameterInfoPair in parametersProvider.Map)
            {
                parameters.Add(new ParameterAdapter(Layer3Id.Create(), parameterInfoPair.Value, this));
            }

            parameters.Sort(ParameterAdapter.Compare);
            return parameters;
        }

        /// <summary>
        /// Net classes, rules, component classes and differential pair entries use AddOrUpdate, so
        /// a later one replaces an earlier one with the same name. Plain parameters come last
        /// through TryAdd, so they never replace those entries. Each out list stays null when the
        /// set has no items of that kind.
        /// </summary>
        private void AddParametersFromParameterSetBase(ParameterSetBase parameterSetBase,
            ParametersProvider parametersProvider, out List<ParameterInfo> netClassParameters,
            out List<ParameterInfo> ruleParameters
        )
        {
            netClassParameters = null;
            foreach (var parameter in parameterSetBase.GetNetClasses())
            {
                var info = new ParameterInfo(parameter, false);
                parametersProvider.AddOrUpdate(parameter.Name, info);
                if (netClassParameters == null)
                {
                    netClassParameters = new List<ParameterInfo>();
                }

                netClassParameters.Add(info);
            }

            ruleParameters = null;
            foreach (var parameter in parameterSetBase.GetRules())
            {
                var info = new ParameterInfo(parameter, false);
                parametersProvider.AddOrUpdate(parameter.Name, info);
                if (ruleParameters == null)
                {
                    ruleParameters = new List<ParameterInfo>();
                }

                ruleParameters.Add(info);
            }

            if (parameterSetBase is ParameterSet parameterSet)
            {
                foreach (var parameter in parameterSet.GetComponentClasses())
                {
                    parametersProvider.AddOrUpdate(parameter.Name, new ParameterInfo(parameter, false));
                }
            }
            else if (parameterSetBase is DifferentialPair differentialPair)
            {
                parametersProvider.AddOrUpdate(
                    differentialPair.GetDifferentialPairParameter().Name,
                    new ParameterInfo(differentialPair.GetDifferentialPairParameter(), false)
                );

                foreach (var parameter in differentialPair.GetDifferentialPairNetClasses())
                {
                    parametersProvider.AddOrUpdate(parameter.Name, new ParameterInfo(parameter, false));
                }
            }

            foreach (var parameter in parameterSetBase.Parameters)
            {
                // Parameters whose names mark them as directive parameters are skipped.
                if (!ParameterUtils.IsDirectiveParameterName(parameter.Name))
                {
                    parametersProvider.TryAdd(parameter.Name, new ParameterInfo(parameter, false));
                }
            }
        }

        private void AddParametersFromProbe(Probe probe, ParametersProvider parametersProvider)
        {
            foreach (var parameter in probe.GetParameters())
            {
                parametersProvider.AddOrUpdate(parameter.Name, new ParameterInfo(parameter, false));
            }

            // Added after the probe's own parameters, so a probe parameter named "Probe" is
            // replaced by the fixed value "True".
            parametersProvider.AddOrUpdate("Probe", new ParameterInfo("Probe", "True"));
        }

        /// <summary>
        /// Acts only when the set has at least one net class and at least one rule. For a rule
        /// whose RawValue is "Width=10" and net classes "A" and "B", the text is
        /// "Width=10|ClassNames=A;B", then "Width=10[]ClassNames=A;B", and finally
        /// "Width{}10[]ClassNames{}A;B".
        /// </summary>
        private void OverrideRuleParametersRawValuesIfRequired(IReadOnlyList<ParameterInfo> netClassParameters,
            IReadOnlyList<ParameterInfo> ruleParameters)
        {
            if (netClassParameters != null && ruleParameters != null)
            {
                string classNames = "ClassNames=" + string.Join(";",
                    netClassParameters.Select(netClassParameter => netClassParameter.Value));
                foreach (var ruleParameter in ruleParameters)
                {
                    // We cannot use '=' symbol in parameter RawValue because ADL2 parameter raw value format is
                    // ParameterName=ParameterRawValue|SecondaryParameterName=SecondaryParameterRawValue

                    string value = ruleParameter.RawValue;
                    // The "|" separator is added only when the rule already has a value, so an
                    // empty RawValue yields "ClassNames{}A;B".
                    value = (value +
                             (value.Length > 0 ? "|" : string.Empty) +
                             classNames)
                        .Replace("|", "[]")
                        .Replace("=", "{}");
                    ruleParameter.SetOverrideRawValue(value);
                }
            }
        }

        internal override IDMObjectType ObjectType()
        {
            return IDMObjectType.eDirective;
        }

        #region IDirective
        public IReadOnlyList<ParameterAdapter> GetParameters()
        {
            return parameters.Value;
        }

        public bool IsNoErc()
        {
            return DirectiveObject is NoErc;
        }

        public bool GetSuppressAll()
        {
            // False for any directive that is not No ERC.
            return (DirectiveObject as NoErc)?.GetSuppressAll() ?? false;
        }

        public IEnumerable<TErrorKind> GetErrorKindSetToSuppress()
        {
            return DirectiveObject is NoErc noErc
                ? noErc.GetErrorKindSetToSuppress()
                : Enumerable.Empty<TErrorKind>();
        }

        public string GetConnectionPairsToSuppress()
        {
            // Null for any directive that is not No ERC.
            return (DirectiveObject as NoErc)?.GetConnectionPairsToSuppress();
        }

        #endregion

        #region INetDirective
        public override IParameter DM_Parameters(int argIndex)
        {
            // Indexes the sorted cached list, so an index from 0 to DM_ParameterCount() - 1 is
            // needed; any other index throws.
            return parameters.Value[argIndex];
        }

        public override int DM_ParameterCount()
        {
            return parameters.Value.Count;
        }

        public override string DM_ObjectKindString()
        {
            if (IsNoErc())
            {
                return "No ERC";
            }

            return base.DM_ObjectKindString();
        }

        public override string DM_CalculateParameterValue(IParameter argParameter)
        {
            var project = OwnerDocument.Project;
            // Computes the value against the cached parameter list and the owning project's data,
            // schematic, options and annotations, evaluated at this item's hierarchy path.
            return GetCalculatedParameterValue(argParameter, GetObjectId(), parameters.Value, project.ProjectData,
                OwnerDocument.Schematic, HierarchyPath, project.ProjectOptions, project.Annotations, project.OrigProjectProvider);
        }

        public override TWorkspaceObjectId DM_ObjectKind()
        {
            return TWorkspaceObjectId.eDirective;
        }

        public override string DM_GetStringParameterValue(string argParameterName)
        {
            // Null when no parameter with that name exists.
            return DM_GetParameterByName(argParameterName)?.DM_Value();
        }

        public override IParameter DM_GetParameterByName(string argParameterName)
        {
            // Names match case-insensitively, and the first match in sorted order wins.
            return parameters.Value.FirstOrDefault(
                    p => string.Equals(
                        p.DM_Name(),
                        argParameterName,
                        System.StringComparison.OrdinalIgnoreCase
                    )
            );
        }

        public override ISchDataObject GetSourceObject()
        {
            switch (DirectiveObject)
            {
                // Each directive kind exposes its own SchData; an unknown kind has no source
                // object and returns null.
                case NoErc noErc:
                    return noErc.SchData;
                case ParameterSetBase parameterSetBase:
                    return parameterSetBase.SchData;
                case Probe probe:
                    return probe.SchData;
                default:
                    return null;
            }
        }

        public override string DM_ParentID()
        {
            return null;
        }
        #endregion

        #region IInferredFromHarness
        public override bool DM_IsInferredFromHarness()
        {
            return AdaptersUtils.UDMUtils.IsInferredFromHarness(Info);
        }
        #endregion
    }
}
