/*
 * Sorts managed project parameters into display groups. Categorize builds the Design, Layer Stack,
 * Board and Project groups in that order, each from a fixed map of full name to short name. It
 * then puts every parameter whose name appears in no map into the Custom group. Within Layer
 * Stack, the blind and buried via counts are merged into one entry. Entries come from two injected
 * factories: one copies a DTO, and the other makes an empty entry for the merged via.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.Interfaces.Enums;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities.ProjectParameters
{
    public class ProjectParametersCategorizer
    {
        private readonly Func<GroupedParameterViewModel> groupProjectParameterFactory;
        private readonly Func<ManagedProjectParameter, GroupedParameterViewModel> groupProjectParameterFromDtoFactory;

        /// <summary>
        /// Name and short name of the merged entry that replaces the blind and buried via counts.
        /// </summary>
        internal static readonly string CombinedBlindBuriedViaName = "Blind via count/Buried via count";
        internal static readonly string CombinedBlindBuriedViaShortName = "Blind/Buried Via";


        /// <summary>
        /// Every name claimed by a fixed group; names outside this set go to Custom. The blind and
        /// buried via names stay in it after merging, so they never reach Custom.
        /// </summary>
        private static readonly HashSet<string> AllMatchedNames = new HashSet<string>(
            GroupMapping.Design.Keys.Union(
            GroupMapping.LayerStack.Keys.Union(
            GroupMapping.Board.Keys.Union(
            GroupMapping.Project.Keys))));

        /// <summary>
        /// One map per fixed group, from full parameter name to the short name shown. Adding a name
        /// here moves that parameter out of Custom.
        /// </summary>
        internal static class GroupMapping
        {
            public static readonly Dictionary<string, string> Design = new Dictionary<string, string>
            {
                {"Number of components", "Components"},
                {"Number of pads", "Pads"},
                {"Number of nets", "Nets"},
                {"Number of variants", "Variants"},
                {"Power signals", "Power signals"}
            };

            public static readonly Dictionary<string, string> LayerStack = new Dictionary<string, string>
            {
                {"Number of layers", "Layers"},
                {"Dielectric material in Layer Stack", "Dielectric"},
                {"Thru via count", "Thru Via"},
                {"Blind via count", "Blind Via"},
                {"Buried via count", "Buried Via"},
                {"Sizes of vias", "Via Sizes"}
            };

            public static readonly Dictionary<string, string> Board = new Dictionary<string, string>
            {
                {"Min. trace width", "Min Width"},
                {"Max. trace width", "Max Width"},
                {"Number of unrouted traces", "Unrouted"},
                {"Routing topology", "Topology"}
            };

            public static readonly Dictionary<string, string> Project = new Dictionary<string, string>
            {
                {"SCH files", "SCH"},
                {"PCB files", "PCB"},
                {"BOM files", "BOM"},
                {"OUTPUTJOB files", "Outjob"},
                {"Type of project", "Type"}
            };
        }

        /// <summary>
        /// Group names stamped on each entry; ProjectParametersUiSettings keys its expand states by
        /// these same strings.
        /// </summary>
        internal static class GroupName
        {
            public const string Design = "Design";
            public const string LayerStack = "Layer Stack";
            public const string Board = "Board";
            public const string Project = "Project";
            public const string Custom = "Custom";
        }

        public ProjectParametersCategorizer(Func<GroupedParameterViewModel> groupProjectParameterFactory, Func<ManagedProjectParameter, GroupedParameterViewModel> groupProjectParameterFromDtoFactory)
        {
            this.groupProjectParameterFactory = groupProjectParameterFactory;
            this.groupProjectParameterFromDtoFactory = groupProjectParameterFromDtoFactory;
        }

        /// <summary>
        /// A mapped name yields at most one entry: if two DTOs share it, only the first is used.
        /// Every unmapped DTO, duplicates included, goes to Custom.
        /// </summary>
        public List<GroupedParameterViewModel> Categorize(IEnumerable<ManagedProjectParameter> parameterDtos)
        {
            List<GroupedParameterViewModel> parameters = new List<GroupedParameterViewModel>();

            var designParameters = GroupFromParameters(parameterDtos, GroupName.Design, GroupMapping.Design);
            parameters.AddRange(designParameters);

            var layerStackParameters = GroupFromParameters(parameterDtos, GroupName.LayerStack, GroupMapping.LayerStack);
            // The merge runs on the Layer Stack list alone before it joins the result, so the
            // indexes it uses are local to that group.
            CombineBlindAndBurriedVias(layerStackParameters);
            parameters.AddRange(layerStackParameters);

            var boardParameters = GroupFromParameters(parameterDtos, GroupName.Board, GroupMapping.Board);
            parameters.AddRange(boardParameters);

            var projectParameters = GroupFromParameters(parameterDtos, GroupName.Project, GroupMapping.Project);
            parameters.AddRange(projectParameters);

            var customParameters = OtherGroupFromParameters(parameterDtos);
            parameters.AddRange(customParameters);

            return parameters;
        }

        private List<GroupedParameterViewModel> GroupFromParameters(IEnumerable<ManagedProjectParameter> parameterDtos, string groupName, Dictionary<string, string> nameMappings)
        {
            var groupedParameters = new List<GroupedParameterViewModel>();
            foreach (var nameMapping in nameMappings)
            {
                // The loop walks the map rather than the input, so missing parameters are skipped
                // and the input is searched once per map entry.
                var parameterDto = parameterDtos.FirstOrDefault(p => p.ParameterName == nameMapping.Key);
                if (parameterDto != null)
                {
                    GroupedParameterViewModel groupedParameter = groupProjectParameterFromDtoFactory(parameterDto);
                    groupedParameter.ShortName = nameMapping.Value;
                    groupedParameter.Group = groupName;

                    groupedParameters.Add(groupedParameter);
                }
            }
            return groupedParameters;
        }

        private List<GroupedParameterViewModel> OtherGroupFromParameters(IEnumerable<ManagedProjectParameter> parameterDtos)
        {
            var groupedParameters = new List<GroupedParameterViewModel>();
            foreach (var parameterDto in parameterDtos)
            {
                // The full name doubles as the short name, since custom parameters have no mapped
                // abbreviation.
                if (!AllMatchedNames.Contains(parameterDto.ParameterName))
                {
                    GroupedParameterViewModel groupedParameter = groupProjectParameterFromDtoFactory(parameterDto);
                    groupedParameter.ShortName = parameterDto.ParameterName;
                    groupedParameter.Group = GroupName.Custom;

                    groupedParameters.Add(groupedParameter);
                }
            }
            return groupedParameters;
        }

        /// <summary>
        /// For example, blind "4" with no buried entry gives the value "4/0". Two nulls leave the
        /// list untouched.
        /// </summary>
        private void CombineBlindAndBurriedVias(List<GroupedParameterViewModel> parameters)
        {
            GroupedParameterViewModel blindViaParameter = parameters.FirstOrDefault(param => param.Name == "Blind via count");
            GroupedParameterViewModel burriedViaParameter = parameters.FirstOrDefault(param => param.Name == "Buried via count");

            if (blindViaParameter == null && burriedViaParameter == null)
                return;

            // The merged entry takes the blind entry's place, or the buried entry's when blind is
            // absent.
            int newParameterIndex = blindViaParameter != null ? parameters.IndexOf(blindViaParameter) : parameters.IndexOf(burriedViaParameter);

            GroupedParameterViewModel combinedBlindBuriedViaParameter = groupProjectParameterFactory();
            combinedBlindBuriedViaParameter.Name = CombinedBlindBuriedViaName;
            combinedBlindBuriedViaParameter.Value = $"{blindViaParameter?.Value ?? "0"}/{burriedViaParameter?.Value ?? "0"}";
            // The merged entry is always marked as coming from the local board, whatever the
            // sources of the originals.
            combinedBlindBuriedViaParameter.Source = ProjectParameterSource.FromLocalBoard;
            combinedBlindBuriedViaParameter.Group = GroupName.LayerStack;
            combinedBlindBuriedViaParameter.ShortName = CombinedBlindBuriedViaShortName;

            // Inserting before removing is safe: removal is by reference, so both originals, now
            // after the inserted entry, go and the merged entry keeps its index.
            parameters.Insert(newParameterIndex, combinedBlindBuriedViaParameter);

            if (blindViaParameter != null) parameters.Remove(blindViaParameter);
            if (burriedViaParameter != null) parameters.Remove(burriedViaParameter);
        }
    }
}
