/*
 * Builds the editable view of a component's simulation model. One constructor parses model text.
 * It first joins continuation lines. A .SUBCKT header for the named model then gives a subcircuit
 * with its pins and PARAMS: defaults. Otherwise a .MODEL line whose type is known gives that kind
 * with its model parameters. The other constructor starts from a kind name. Both use Init to copy
 * the kind's prefix, template, pins and default element parameters and to set the port map. Both
 * finish by merging element and model parameters into Parameters. Values edited before come from
 * the passed dictionary unless a reset is requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SimModel.DataModels.ImplementationsData;
using SimModel.Infrastructure;

namespace SimModel.Models.Editors
{
    /// <summary>
    /// The model of the component, made from a model's text (a .MODEL or .SUBCKT definition) or
    /// from a model kind. Parameter values edited before are kept unless they are to be reset.
    /// </summary>
    public class SimImplementationEditor : ISimImplementationEditor
    {
        /// <summary>
        /// The name starts with a letter or underscore. The value is a run without whitespace, '='
        /// or parentheses. "BF=100 IS=1e-14" gives (BF, 100) and (IS, 1e-14).
        /// </summary>
        private static readonly Regex ParameterRegex = new Regex(@"([A-Za-z_]\w*)\s*=\s*([^\s=()]+)");

        /// <summary>
        /// The editor for the model of that name in the text. A model that is not in the text
        /// gives an editor without a kind.
        /// </summary>
        public SimImplementationEditor(ImplementationData data, Dictionary<string, ParameterData> elementParameters,
            string modelName, int modelType, string modelText, string syntax, bool resetParameterValues)
        {
            // In SPICE, a line that starts with '+' continues the line before it. Replacing the
            // newline and '+' with a space joins them, so ".MODEL Q1 NPN(BF=100\n+ IS=1e-14)"
            // becomes one line.
            var text = Regex.Replace(modelText ?? string.Empty, @"\r?\n\s*\+", " ");
            // The name is escaped, so regex metacharacters in a model name match literally.
            var name = Regex.Escape(modelName ?? string.Empty);
            // Multiline makes ^ and $ match at each line. Group 1 is everything after the name:
            // pins and any PARAMS: section.
            var subcircuit = Regex.Match(text, @"^\s*\.SUBCKT\s+" + name + @"\b(.*)$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            // Group 1 is the type word and group 2 the parameter list, without the optional
            // surrounding parentheses. ".MODEL D1 D(IS=1n)" gives "D" and "IS=1n".
            var model = Regex.Match(text, @"^\s*\.MODEL\s+" + name + @"\s+([A-Za-z]+)\s*\(?(.*?)\)?\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);

            // An empty name never selects a definition. When both patterns match, the subcircuit
            // wins.
            if (subcircuit.Success && modelName.Length > 0)
            {
                // For ".SUBCKT AMP IN+ IN- OUT PARAMS: GAIN=10", part 0 holds the pins " IN+ IN-
                // OUT " and part 1 holds " GAIN=10".
                var header = Regex.Split(subcircuit.Groups[1].Value, @"\bPARAMS:", RegexOptions.IgnoreCase);
                var kind = ModelKindsHandler.GetKind("Spice Subcircuit");
                Init(kind, data, elementParameters, resetParameterValues);
                PinNames = header[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                // With three pins, "@DESIGNATOR @MODEL" becomes "@DESIGNATOR %1 %2 %3 @MODEL".
                var template = kind.NetlistTemplate.Replace("@MODEL", string.Join(" ", PinNames.Select((x, i) => "%" + (i + 1))) + " @MODEL");
                if (header.Length > 1)
                {
                    AddParameters(ElementParameters, header[1], elementParameters, resetParameterValues);
                    // GAIN=10 adds " PARAMS: GAIN=@GAIN". Each value slot is named after its
                    // parameter.
                    template += " PARAMS:" + string.Concat(ElementParameters.Keys.Select(x => " " + x + "=@" + x));
                }
                NetlistTemplate = template;
            }
            else if (model.Success && modelName.Length > 0 && ModelKindsHandler.GetKindByModelType(model.Groups[1].Value) != null)
            {
                Init(ModelKindsHandler.GetKindByModelType(model.Groups[1].Value), data, elementParameters, resetParameterValues);
                // Upper-cased, so "npn" is kept as "NPN".
                ModelTypeName = model.Groups[1].Value.ToUpperInvariant();
                AddParameters(ModelParameters, model.Groups[2].Value, elementParameters, resetParameterValues);
                // The lookup ignores case, so "level=3" moves out of the parameters into
                // ModelLevel as 3. A value that isn't an integer, such as "3.0", stays as a
                // parameter. The text default is read, not a value edited before.
                if (ModelParameters.TryGetValue("LEVEL", out var level) && int.TryParse(level.DefaultValue, out var levelNumber))
                {
                    ModelParameters.Remove("LEVEL");
                    ModelLevel = levelNumber;
                }
            }
            else
            {
                // When no definition is found, ModelKind stays null, SpiceType stays -1 and only
                // the stored map is kept.
                PortMapping = new PortMapping(data.ModelMap);
            }
            // Runs last, so it sees every parameter added by any branch.
            JoinParameters();
        }

        /// <summary>
        /// The editor for a model kind without model text. The generic kind keeps the component's
        /// own prefix and netlist template.
        /// </summary>
        public SimImplementationEditor(ImplementationData data, Dictionary<string, ParameterData> elementParameters,
            string modelKind, string syntax, bool resetParameterValues)
        {
            var kind = ModelKindsHandler.GetKind(modelKind);
            if (kind != null)
            {
                Init(kind, data, elementParameters, resetParameterValues);
                // The Generic kind has an empty prefix and template, so the component's own values
                // are used. Every passed element parameter is copied in through Clone, whether or
                // not a reset is requested.
                if (string.Equals(kind.Name, "Generic", StringComparison.OrdinalIgnoreCase))
                {
                    SpicePrefix = data.ModelPrefix ?? string.Empty;
                    NetlistTemplate = data.ModelNetlist ?? string.Empty;
                    foreach (var parameter in elementParameters.Values)
                    {
                        ElementParameters[parameter.Name] = parameter.Clone();
                    }
                }
            }
            else
            {
                PortMapping = new PortMapping(data.ModelMap);
            }
            JoinParameters();
        }

        public string ModelKind { get; private set; }
        public string ModelSubKind { get; private set; }
        public string SpicePrefix { get; private set; } = string.Empty;
        public string ModelTypeName { get; private set; } = string.Empty;
        /// <summary>
        /// Stays 1 unless a .MODEL line gives an integer LEVEL.
        /// </summary>
        public int ModelLevel { get; private set; } = 1;
        /// <summary>
        /// Stays -1 until Init sets it to the kind's position in ModelKindsHandler.Kinds.
        /// </summary>
        public int SpiceType { get; private set; } = -1;
        public string NetlistTemplate { get; private set; } = string.Empty;
        public List<string> PinNames { get; private set; } = new List<string>();
        public PortMapping PortMapping { get; private set; }
        /// <summary>
        /// All three dictionaries ignore case. Parameters holds the same objects as the other two.
        /// </summary>
        public Dictionary<string, ParameterData> Parameters { get; } = new Dictionary<string, ParameterData>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, ParameterData> ElementParameters { get; } = new Dictionary<string, ParameterData>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, ParameterData> ModelParameters { get; } = new Dictionary<string, ParameterData>(StringComparer.OrdinalIgnoreCase);

        private void Init(ModelKindsHandler.KindInfo kind, ImplementationData data, Dictionary<string, ParameterData> previous, bool reset)
        {
            // ModelKind and ModelSubKind get the kind's legacy pair, not its display name.
            ModelKind = kind.LegacyKind;
            ModelSubKind = kind.LegacySubKind;
            SpicePrefix = kind.SpicePrefix;
            ModelTypeName = kind.ModelTypes.FirstOrDefault() ?? string.Empty;
            // For example, BJT is at position 9, so SpiceType becomes 9.
            SpiceType = ModelKindsHandler.Kinds.IndexOf(kind);
            NetlistTemplate = kind.NetlistTemplate;
            PinNames = kind.PinNames.ToList();
            // The kind's defaults, such as "Value=1k", are joined with spaces and parsed like
            // model text.
            AddParameters(ElementParameters, string.Join(" ", kind.ElementParameters), previous, reset);

            // The stored map is kept; without one, symbol pins are joined to model pins in order.
            PortMapping = new PortMapping(data.ModelMap);
            if (PortMapping.IsEmpty)
            {
                PortMapping = PortMapping.CreateInOrder(data.ComponentPinList.Select(x => x.Designator).ToList(), PinNames.Count);
            }
        }

        /// <summary>
        /// Adds the "NAME=value" pairs of the text, the value being the default. A value edited
        /// before is kept unless it is to be reset.
        /// </summary>
        private static void AddParameters(Dictionary<string, ParameterData> target, string text, Dictionary<string, ParameterData> previous, bool reset)
        {
            // Null text gives no matches.
            foreach (Match match in ParameterRegex.Matches(text ?? string.Empty))
            {
                var name = match.Groups[1].Value;
                // Both the value and the default start as the text value.
                var parameter = new ParameterData(name, match.Groups[2].Value, match.Groups[2].Value, false);
                var edited = previous == null ? null : ImplementationDataUtils.GetByName(previous, name);
                if (!reset && edited != null)
                {
                    parameter.Value = edited.Value;
                    parameter.IsComponentParameter = edited.IsComponentParameter;
                }
                // A later pair with the same name, ignoring case, replaces an earlier one.
                target[name] = parameter;
            }
        }

        private void JoinParameters()
        {
            // Model parameters are added after element ones, so a model parameter that shares a
            // name with an element parameter, ignoring case, replaces it in Parameters.
            foreach (var parameter in ElementParameters.Values.Concat(ModelParameters.Values))
            {
                Parameters[parameter.Name] = parameter;
            }
        }
    }
}
