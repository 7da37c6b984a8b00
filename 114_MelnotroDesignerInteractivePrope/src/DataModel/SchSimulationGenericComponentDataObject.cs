using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Property-panel view of a component whose "SimulationGenericComponent" parameter is "True";
    /// the factory looks it up at the component's id plus the simulation offset. Its model is the
    /// component's current "SIM" implementation, whose named values hold the model's own parameter
    /// values, its level ("LEVEL") and its netlist template ("Netlist"), as the simulation model
    /// editor (133) keeps them.
    /// </summary>
    public class SchSimulationGenericComponentDataObject : SchGenericComponentDataObject
    {
        private const string SimulationModelType = "SIM";
        private const string NetlistName = "Netlist";
        private const string LevelName = "LEVEL";

        /// <summary>The implementation's values that describe the model rather than a model parameter.</summary>
        private static readonly string[] ModelDataNames =
        {
            "Kind", "SubKind", "Spice Prefix", NetlistName, "Port Map", "Model Location",
            "UseComponentLibrary", "Syntax", "SimulationCacheLocation", "Source", "Excluded Parts", LevelName
        };

        public SchSimulationGenericComponentDataObject() { }

        public SchSimulationGenericComponentDataObject(object parentObject, IEdpDataObjectHelper dataObjectHelper)
            : base(parentObject as ISch_Component, dataObjectHelper)
        {
        }

        public override int ObjectId => (int)TObjectId.eSchComponent + ObjectIdOffsets.SchSimulationGenericComponents;

        /// <summary>
        /// Locked when the comment parameter is read-only in name and value, as a locked
        /// designator is.
        /// </summary>
        public bool CommentLocked
        {
            get => ParentObject?.GetState_SchComment()?.GetState_ReadOnlyState() == TParameter_ReadOnlyState.eParameter_ReadOnly_ParamAndValue;
            set
            {
                var comment = ParentObject?.GetState_SchComment();
                if (comment == null)
                {
                    return;
                }

                InvokeDomainMethod(() => comment.SetState_ReadOnlyState(value ? TParameter_ReadOnlyState.eParameter_ReadOnly_ParamAndValue : TParameter_ReadOnlyState.eParameter_ReadOnly_Param));
                OnPropertyChanged(nameof(CommentLocked));
            }
        }

        /// <summary>The model's level, "LEVEL" of the model (1 when it has none).</summary>
        public ComponentLevel Level
        {
            get => int.TryParse(SimulationModel?.GetState_ParameterValue(LevelName), out var level) && level >= 1 && level <= 4
                ? (ComponentLevel)(level - 1)
                : ComponentLevel.ComponentLevel1;
            set
            {
                var model = SimulationModel;
                if (model == null)
                {
                    return;
                }

                InvokeDomainMethod(() => model.SetState_ParameterValue(LevelName, ((int)value + 1).ToString()));
                UpdateComponentNetlistTemplate();
                OnPropertyChanged(nameof(Level));
            }
        }

        /// <summary>
        /// The names of the component's parameters that are parameters of its model and whose
        /// value, trimmed, differs from the model's own; empty without a model.
        /// </summary>
        public IEnumerable<string> GetModifiedParameters()
        {
            var model = SimulationModel;
            if (model == null)
            {
                return Enumerable.Empty<string>();
            }

            var modelParameters = GetModelParameterNames(model).ToDictionary(name => name, name => model.GetState_ParameterValue(name) ?? string.Empty, StringComparer.OrdinalIgnoreCase);
            return Parameters
                .Where(p => modelParameters.TryGetValue(p.Name, out var modelValue) && (p.Value ?? string.Empty).Trim() != modelValue.Trim())
                .Select(p => p.Name)
                .ToList();
        }

        /// <summary>
        /// Writes the model's netlist template anew: the model parameters it passed before (each
        /// as " NAME=@NAME") are dropped, then each modified parameter is passed, after the level
        /// where it is above 1, so the netlist takes the component's values instead of the model's.
        /// </summary>
        public void UpdateComponentNetlistTemplate()
        {
            var model = SimulationModel;
            if (model == null)
            {
                return;
            }

            var template = System.Text.RegularExpressions.Regex.Replace(model.GetState_ParameterValue(NetlistName) ?? string.Empty, @" LEVEL=\d+", string.Empty);
            foreach (var name in GetModelParameterNames(model))
            {
                template = template.Replace(" " + name.ToUpperInvariant() + "=@" + name.ToUpperInvariant(), string.Empty);
            }

            if (Level != ComponentLevel.ComponentLevel1)
            {
                template += " " + LevelName + "=" + ((int)Level + 1);
            }

            template += string.Concat(GetModifiedParameters().Select(name => " " + name.ToUpperInvariant() + "=@" + name.ToUpperInvariant()));
            if (template != model.GetState_ParameterValue(NetlistName))
            {
                InvokeDomainMethod(() => model.SetState_ParameterValue(NetlistName, template));
            }
        }

        /// <summary>The component's current simulation implementation; null when it has none.</summary>
        private ISch_Implementation SimulationModel
        {
            get
            {
                if (ParentObject == null)
                {
                    return null;
                }

                var iterator = ParentObject.SchIterator_Create();
                try
                {
                    var filterSet = new TObjectSet(TObjectId.eImplementation);
                    iterator.AddFilter_ObjectSet(ref filterSet);
                    iterator.SetState_IterationDepth(TIterationDepth.eIterateFirstLevel);
                    ISch_Implementation first = null;
                    for (var implementation = iterator.FirstSchObject() as ISch_Implementation; implementation != null; implementation = iterator.NextSchObject() as ISch_Implementation)
                    {
                        if (string.Equals(implementation.GetState_ModelType(), SimulationModelType, StringComparison.OrdinalIgnoreCase))
                        {
                            if (implementation.GetState_IsCurrent())
                            {
                                return implementation;
                            }

                            first ??= implementation;
                        }
                    }

                    return first;
                }
                finally
                {
                    ParentObject.SchIterator_Destroy(ref iterator);
                }
            }
        }

        private static List<string> GetModelParameterNames(ISch_Implementation model) =>
            (model.GetState_ParameterNames() ?? new string[0]).Where(name => !ModelDataNames.Contains(name, StringComparer.OrdinalIgnoreCase)).ToList();
    }
}
