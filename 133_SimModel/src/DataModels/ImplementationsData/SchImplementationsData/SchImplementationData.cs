/*
 * Connects a schematic component's implementation object to the typed fields of
 * ImplementationData. The constructor first takes a snapshot of the component's designator, item
 * id, part numbers and pins. It then reads each reserved named value into its field and passes
 * every other named value on as a parameter. SaveImplementationData writes the fields and
 * parameters back under the same names, so the values round-trip through the implementation.
 */
using System;
using System.Linq;
using Rt_Schematic;

namespace SimModel.DataModels.ImplementationsData.SchImplementationsData
{
    /// <summary>
    /// The model data of a schematic component's simulation implementation. The data is kept as
    /// named values of the implementation, under the names the netlist generator reads.
    /// </summary>
    public class SchImplementationData : ImplementationData
    {
        private const string KindName = "Kind";
        private const string SubKindName = "SubKind";
        private const string SpicePrefixName = "Spice Prefix";
        private const string NetlistName = "Netlist";
        private const string PortMapName = "Port Map";
        private const string ModelLocationName = "Model Location";
        private const string UseComponentLibraryName = "UseComponentLibrary";
        private const string SyntaxName = "Syntax";
        private const string CacheLocationName = "SimulationCacheLocation";
        private const string SourceName = "Source";
        private const string ExcludedPartsName = "Excluded Parts";
        /// <summary>
        /// These are the reserved names. An implementation value whose name matches one of them,
        /// ignoring case, goes to a dedicated field rather than to the parameter list.
        /// </summary>
        private static readonly string[] DataNames =
        {
            KindName, SubKindName, SpicePrefixName, NetlistName, PortMapName, ModelLocationName,
            UseComponentLibraryName, SyntaxName, CacheLocationName, SourceName, ExcludedPartsName
        };

        public SchImplementationData(ISch_Component component, ISch_Implementation implementation)
        {
            Component = component;
            Implementation = implementation;

            // A null component leaves the designator and item id empty, both part numbers zero and
            // the pin list empty. The implementation is dereferenced unconditionally below.
            ComponentDesignator = component?.GetState_SchDesignator()?.GetState_Text() ?? string.Empty;
            ComponentDesignItemId = component?.GetState_DesignItemId() ?? string.Empty;
            ComponentCurrentPart = component?.GetState_CurrentPartID() ?? 0;
            ComponentPartCount = component?.GetState_PartCountNoPart0() ?? 0;
            foreach (var pin in component?.GetPins() ?? new ISch_Pin[0])
            {
                // Each pin keeps its designator, name and owning part id.
                ComponentPinList.Add(new SchPin(pin.GetState_Designator(), pin.GetState_Name(), pin.GetState_OwnerPartId()));
            }

            // Get reads through the Implementation property, so that property must be assigned
            // before these reads.
            ModelName = implementation.GetState_ModelName();
            ModelKind = Get(KindName);
            ModelSubKind = Get(SubKindName);
            ModelPrefix = Get(SpicePrefixName);
            ModelNetlist = Get(NetlistName);
            ModelMap = Get(PortMapName);
            ModelLocation = Get(ModelLocationName);
            // Only the text "True", in any case, sets the flag. Empty text, a missing value or any
            // other text gives false.
            ModelUseComponentLibrary = string.Equals(Get(UseComponentLibraryName), "True", StringComparison.OrdinalIgnoreCase);
            Syntax = Get(SyntaxName);
            ModelCacheLocation = Get(CacheLocationName);
            Source = Get(SourceName);
            ExcludedParts = Get(ExcludedPartsName);

            // Every name outside DataNames becomes a parameter holding its stored value, with an
            // empty string and false as the last two arguments. A null list of names gives no
            // parameters.
            SetParameters((implementation.GetState_ParameterNames() ?? new string[0])
                .Where(x => !DataNames.Contains(x, StringComparer.OrdinalIgnoreCase))
                .Select(x => new ParameterData(x, Get(x), string.Empty, false)));
        }

        public ISch_Component Component { get; }

        public ISch_Implementation Implementation { get; }

        /// <summary>
        /// Null fields are written as empty strings. The flag is written with bool.ToString as
        /// "True" or "False", which the constructor's case-insensitive check reads back correctly.
        /// </summary>
        public override void SaveImplementationData()
        {
            Implementation.SetState_ModelName(ModelName ?? string.Empty);
            Implementation.SetState_ParameterValue(KindName, ModelKind ?? string.Empty);
            Implementation.SetState_ParameterValue(SubKindName, ModelSubKind ?? string.Empty);
            Implementation.SetState_ParameterValue(SpicePrefixName, ModelPrefix ?? string.Empty);
            Implementation.SetState_ParameterValue(NetlistName, ModelNetlist ?? string.Empty);
            Implementation.SetState_ParameterValue(PortMapName, ModelMap ?? string.Empty);
            Implementation.SetState_ParameterValue(ModelLocationName, ModelLocation ?? string.Empty);
            Implementation.SetState_ParameterValue(UseComponentLibraryName, ModelUseComponentLibrary.ToString());
            Implementation.SetState_ParameterValue(SyntaxName, Syntax ?? string.Empty);
            Implementation.SetState_ParameterValue(CacheLocationName, ModelCacheLocation ?? string.Empty);
            Implementation.SetState_ParameterValue(SourceName, Source ?? string.Empty);
            Implementation.SetState_ParameterValue(ExcludedPartsName, ExcludedParts ?? string.Empty);
            // The parameters are written after the reserved values, each with a null value stored
            // as empty.
            foreach (var parameter in GetParametersCopy().Values)
            {
                Implementation.SetState_ParameterValue(parameter.Name, parameter.Value ?? string.Empty);
            }
        }

        /// <summary>
        /// A missing value is read as empty, so no field filled through Get is null after
        /// construction.
        /// </summary>
        private string Get(string name)
        {
            return Implementation.GetState_ParameterValue(name) ?? string.Empty;
        }
    }
}
