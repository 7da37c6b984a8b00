/*
 * Builds the element section of a SPICE netlist from a schematic document. For each component and
 * each of its sub-parts with a current "SIM" implementation, it merges part and implementation
 * parameters, expands the part's "Netlist" template, maps "%pin" tokens to net names and keeps one
 * element per part. Dot-command lines that follow a line break in an expanded template are split
 * off into generatedModels. Components whose template refers to a model are added to
 * componentWithModels, and the caller gets both lists through the constructor's out parameters.
 * Parts with spice prefix "A" are emitted as a single block taken once from the code-model
 * generator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using EDP;
using static NetlistGenerator.Generators.ModelsGenerator;

namespace NetlistGenerator.Generators
{
    public class ElementsGenerator : GeneratorBase
    {
        private readonly IDocument document;
        private readonly ICodeModelsGenerator codeModelsGenerator;
        private readonly string gndNodeName;
        /// <summary>
        /// When true, designators get their spice prefix prepended (prefix "R", designator "R1"
        /// gives "RR1"), legacy templates are patched, and NSX-style fixes elsewhere follow the
        /// same flag.
        /// </summary>
        private readonly bool duplicateSpicePrefixes;
        /// <summary>
        /// Same list instance the constructor hands out, so entries added during Generate are
        /// visible to the caller afterwards.
        /// </summary>
        private readonly List<Model> generatedModels;
        private readonly List<IComponent> componentWithModels;
        /// <summary>
        /// Polled once before each component; a false result aborts element collection.
        /// </summary>
        private readonly Func<bool> checkGenerationTime;

        private List<string> elementList;
        /// <summary>
        /// Holds the code-model block once it has been fetched; a non-empty value means the block
        /// was already emitted, and GenerateElements uses it to recognise that block by value.
        /// </summary>
        private string codeModelElements;

        public ElementsGenerator(IDocument document, ICodeModelsGenerator codeModelsGenerator, string gndNodeName,
            bool duplicateSpicePrefixes, out List<Model> generatedModels, out List<IComponent> componentWithModels,
            Func<bool> checkGenerationTime)
        {
            this.document = document;
            this.codeModelsGenerator = codeModelsGenerator;
            this.gndNodeName = gndNodeName;
            this.duplicateSpicePrefixes = duplicateSpicePrefixes;
            // Assigning to the field and the out parameter in one step makes both refer to the
            // same list, which is how the caller later sees generated models.
            this.generatedModels = generatedModels = new List<Model>();
            this.componentWithModels = componentWithModels = new List<IComponent>();
            this.checkGenerationTime = checkGenerationTime;
            elementList = new List<string>();
            codeModelElements = string.Empty;
        }

        protected override void Generate()
        {
            // Elements are collected before anything is written, so an empty document or a
            // timed-out run writes neither digital data nor a header.
            elementList = GetElements();
            if (elementList.Count == 0)
                return;
            GenerateDigitalData();
            GenerateHeader();
            GenerateElements();
        }

        private void GenerateDigitalData()
        {
            // A missing generator, a null text and a blank text are all treated as nothing to
            // write.
            var digitalData = codeModelsGenerator?.GetDigitalDataText()?.Trim();
            if (string.IsNullOrEmpty(digitalData)) return;
            AddTextBlock(digitalData);
            AddEmptyLine();
        }

        private void GenerateHeader()
        {
            AddTextBlock("*Schematic Netlist:");
        }

        private void GenerateElements()
        {
            foreach (var element in elementList)
            {
                // The code-model block may span several lines, so it is written as a text block;
                // every other element goes through AddSpiceLine with "+", the SPICE continuation
                // mark.
                if (element == codeModelElements)
                    AddTextBlock(element);
                else
                    AddSpiceLine(element, "+");
            }
        }

        private List<string> GetElements()
        {
            var elements = new List<string>();
            var componentCount = document.DM_ComponentCount();
            for (var i = 0; i < componentCount; i++)
            {
                // On timeout the lines collected so far are discarded and an empty list is
                // returned, which makes Generate stop before writing anything.
                if (!checkGenerationTime())
                {
                    Success = false;
                    return new List<string>();
                }

                var component = IDocumentHelper.DM_Components(document, i);
                var element = GetSingleElementLines(component);
                elements.AddRange(element);
            }
            return elements;
        }

        private List<string> GetSingleElementLines(IComponent component)
        {
            var parts = new List<string>();
            var subPartsCount = component.DM_SubPartCount();
            for (var i = 0; i < subPartsCount; i++)
            {
                var part = IComponentHelper.DM_SubParts(component, i);
                // Null or empty results are dropped: no SIM implementation, an excluded part, no
                // template, a repeated code-model part, or a disabled voltage source.
                var element = GetSinglePart(component, part);
                if (!string.IsNullOrEmpty(element))
                    parts.Add(element);
            }
            return parts;
        }

        private string GetSinglePart(IComponent component, IPart part)
        {
            var implementation = GetSimImplementation(part);
            if (implementation == null)
                return null;

            // Parameters are collected before the exclusion check because the "Excluded Parts"
            // list is itself a parameter.
            var parameters = GetAllParameters(part, implementation);
            if (IsPartExcluded(part, parameters))
                return null;

            var spicePrefix = GetSpicePrefix(parameters);
            // All "A" parts collapse into one block: the first such part returns it and every
            // later one returns null.
            if (IsCodeModelComponent(spicePrefix))
                return GetAllCodeModelElementsOnce();

            var template = GetNetlistTemplate(parameters);
            if (string.IsNullOrEmpty(template))
                return null;

            // Escaped "\n" sequences become Environment.NewLine before the model split, parameters
            // are substituted before it so the split-off model text carries values, and "%" nodes
            // are replaced only in the element text that remains.
            var line = template;
            ReplaceNewLine(ref line);
            ReplaceElementParameters(ref line, parameters);

            var syntax = GetSyntax(parameters);
            GetAndRemoveGeneratedModelText(ref line, syntax);

            var name = GetComponentName(parameters);
            ReplaceNodes(ref line, implementation, component, part, spicePrefix, name);

            var disabled = IsSourceDisabled(parameters);
            ReplaceSources(ref line, spicePrefix, disabled);

            // Checks the raw template, not the expanded line, because @MODEL and @DESIGNATOR
            // tokens are gone after substitution.
            SetComponentWithModel(component, template);
            
            return line;
        }

        private IComponentImplementation GetSimImplementation(IPart part)
        {
            return part == null ? null : IPartHelper.DM_CurrentImplementation(part, "SIM");
        }

        private bool IsPartExcluded(IPart part, Parameters parameters)
        {
            var excludedParts = GetExcludedParts(parameters);
            // The part ID is compared as text with each trimmed entry, so "2" matches an entry " 2
            // " but not "02".
            var id = part.DM_PartID().ToString();
            return excludedParts.Contains(id);
        }

        private Parameters GetAllParameters(IPart part, IComponentImplementation implementation)
        {
            // Parameters.Add keeps the first value for a name, so part parameters win over
            // implementation parameters, and the DESIGNATOR, MODEL and MODELLOCATION entries added
            // below take effect only if neither source already defined those names.
            var parameters = new Parameters();
            GetParameters(part, parameters);
            GetParameters(implementation, parameters);

            // add other parameters
            var designator = part.DM_FullPhysicalDesignator();
            // The prefix is read from the parameters gathered so far, before DESIGNATOR exists, so
            // it reflects the part's or implementation's "Spice Prefix".
            var spicePrefix = GetSpicePrefix(parameters);
            var componentName = ConstructComponentName(spicePrefix, designator);
            var model = implementation.DM_ModelName() ?? string.Empty;
            // Only the first datafile location is used; with no datafiles the location is empty.
            var modelLocation = implementation.DM_DatafileCount() != 0 ?
                implementation.DM_DatafileLocation(0) ?? string.Empty :
                string.Empty;

            parameters.Add("DESIGNATOR", componentName);
            parameters.Add("MODEL", model);
            parameters.Add("MODELLOCATION", modelLocation);
            return parameters;
        }

        private void GetParameters(IDMObject container, Parameters parameters)
        {
            var count = container.DM_ParameterCount();
            for (var i = 0; i < count; i++)
            {
                var param = IDMObjectHelper.DM_Parameters(container, i);
                var name = param.DM_Name();
                // A null calculated value is stored as an empty string; conditional templates
                // treat empty and absent parameters alike as false.
                var value = container.DM_CalculateParameterValue(param) ?? string.Empty;
                parameters.Add(name, value);
            }
        }

        private string GetParameterValue(Parameters parameters, string paramName)
        {
            parameters.TryGetValue(paramName, out var value);
            return value;
        }

        private string GetNetlistTemplate(Parameters parameters)
        {
            return GetParameterValue(parameters, "Netlist");
        }

        private string GetSpicePrefix(Parameters parameters)
        {
            var spicePrefix = GetParameterValue(parameters, "Spice Prefix");
            // Only the first character is kept, upper-cased: "q" or "Qx" gives "Q"; a missing or
            // empty value gives an empty prefix.
            return string.IsNullOrEmpty(spicePrefix) ? string.Empty : spicePrefix[0].ToString().ToUpper();
        }

        private string GetSyntax(Parameters parameters)
        {
            return GetParameterValue(parameters, "Syntax") ?? string.Empty;
        }

        private string GetComponentName(Parameters parameters)
        {
            return GetParameterValue(parameters, "DESIGNATOR");
        }

        private bool IsSourceDisabled(Parameters parameters)
        {
            // Only the presence of the parameter name is tested, so any value, even an empty one,
            // disables the source.
            return parameters.ContainsKey("ExcludeFromSimulation");
        }

        private string[] GetExcludedParts(Parameters parameters)
        {
            // "1, 3" splits into "1" and "3"; entries are trimmed individually and are
            // compared with the part ID as text.
            return GetParameterValue(parameters, "Excluded Parts")?
                       .Trim()
                       .Split(new []{ ',' }, StringSplitOptions.RemoveEmptyEntries)
                       .Select(p => p.Trim()).ToArray() ??
                   new string[] { };
        }

        /// <summary>
        /// Conditions are resolved before ReplaceParamValues, so they test parameter names while @
        /// and &amp; tokens inside the chosen text are substituted afterwards.
        /// </summary>
        public void ReplaceElementParameters(ref string netlistTemplate, Parameters parameters)
        {
            FixLegacyTemplate(ref netlistTemplate);
            ReplaceIfConditions(ref netlistTemplate, parameters);
            ReplaceIfElseConditions(ref netlistTemplate, parameters);
            ReplaceTrimConditions(ref netlistTemplate, parameters);
            ReplaceParamValues(ref netlistTemplate, parameters);
        }

        private void FixLegacyTemplate(ref string netlistTemplate)
        {
            if (!duplicateSpicePrefixes)
                return;

            // Adding prefix V to voltage component names: V@DESIGNATOR -> VV@DESIGNATOR
            netlistTemplate = Regex.Replace(netlistTemplate, @"^V@DESIGNATOR", @"VV@DESIGNATOR",
                RegexOptions.IgnoreCase | RegexOptions.Multiline);
            // Covers the escaped two-character "\n" form; Regex.Replace treats the backslash in
            // the replacement as plain text, so the escape is kept.
            netlistTemplate = Regex.Replace(netlistTemplate, @"\\nV@DESIGNATOR", @"\nVV@DESIGNATOR", 
                RegexOptions.IgnoreCase);
        }

        private void ReplaceIfConditions(ref string netlistTemplate, Parameters parameters)
        {
            do
            {
                // ?param|Text in case of result true| // no any other "|" after last "|"!
                var ifMatch = Regex.Match(netlistTemplate, @"\?([^/|]*?)\|([^/|]*?)\|(?!\|)", RegexOptions.IgnoreCase);
                if (ifMatch.Success)
                {
                    // Surrounding quotes are stripped so a quoted name such as "Initial Value" can
                    // be looked up.
                    var paramName = ifMatch.Groups[1].Value.Trim('"');
                    if (!string.IsNullOrEmpty(GetParameterValue(parameters, paramName)))
                        netlistTemplate = netlistTemplate.Replace(ifMatch.Groups[0].Value, ifMatch.Groups[2].Value);
                    else
                        netlistTemplate = netlistTemplate.Replace(ifMatch.Groups[0].Value, string.Empty);
                }
            } while (Regex.Match(netlistTemplate, @"\?([^/|]*?)\|([^/|]*?)\|(?!\|)", RegexOptions.IgnoreCase).Success);
        }

        private void ReplaceIfElseConditions(ref string netlistTemplate, Parameters parameters)
        {
            Match ifMatch;
            do
            {
                // ?param/Text in case of result true//Text in case of result false/
                // or ?param|Text in case of result true||Text in case of result false|
                ifMatch = Regex.Match(netlistTemplate, @"\?([^|]*?)/(.*?)//(.*?)/", RegexOptions.IgnoreCase);
                    
                if (!ifMatch.Success)
                    ifMatch = Regex.Match(netlistTemplate, @"\?([^|]*?)\|(.*?)\|\|(.*?)\|", RegexOptions.IgnoreCase);

                if (ifMatch.Success)
                {
                    var paramName = ifMatch.Groups[1].Value.Trim('"');
                    if (!string.IsNullOrEmpty(GetParameterValue(parameters, paramName)))
                        netlistTemplate = netlistTemplate.Replace(ifMatch.Groups[0].Value, ifMatch.Groups[2].Value);
                    else
                        netlistTemplate = netlistTemplate.Replace(ifMatch.Groups[0].Value, ifMatch.Groups[3].Value);
                }
            } while (ifMatch.Success);
        }

        private void ReplaceTrimConditions(ref string netlistTemplate, Parameters parameters)
        {
            do
            {
                // #param|Text compatible with Protel SPICE|
                var trimMatch = Regex.Match(netlistTemplate, @".*(#(.*?)\|(.*?)\|)(.*)$", RegexOptions.IgnoreCase);
                if (trimMatch.Success)
                {
                    var paramName = trimMatch.Groups[2].Value;
                    if (!string.IsNullOrEmpty(paramName))
                    {
                        paramName = paramName.Trim('"');
                        if (!string.IsNullOrEmpty(GetParameterValue(parameters, paramName)))
                            netlistTemplate = netlistTemplate.Replace(trimMatch.Groups[1].Value, trimMatch.Groups[3].Value);
                        else
                            netlistTemplate = netlistTemplate.Substring(0, trimMatch.Groups[1].Index);
                    }
                    else if (!string.IsNullOrEmpty(trimMatch.Groups[4].Value.Trim()))
                    {
                        netlistTemplate = netlistTemplate.Replace(trimMatch.Groups[1].Value, trimMatch.Groups[3].Value);
                    }
                    else
                    {
                        netlistTemplate = netlistTemplate.Substring(0, trimMatch.Groups[1].Index);
                    }
                }
            } while (Regex.Match(netlistTemplate, @".*(#(.*?)\|(.*?)\|)(.*)$", RegexOptions.IgnoreCase).Success);
        }

        private void ReplaceParamValues(ref string netlistTemplate, Parameters parameters)
        {
            Match paramMatch;
            do
            {
                // The quoted form @"name" or &"name" is handled first so names may contain spaces;
                // group 2 takes the leading whitespace so it can be dropped together with a
                // missing value. Example: R1 1 2 @"Value" with Value "1k" gives R1 1 2 1k, and
                // without it R1 1 2.
                paramMatch = Regex.Match(netlistTemplate, "((\\s*)[@&]\"(.*?)\")", RegexOptions.IgnoreCase);

                if (!paramMatch.Success)
                {
                    // The unquoted name runs to the next word boundary, and the matched text plus
                    // "\b" is used as a pattern, so all equal tokens are replaced at once; @MODEL
                    // is therefore not replaced inside @MODELLOCATION.
                    paramMatch = Regex.Match(netlistTemplate, "((\\s*)[@&](.+?))\\b", RegexOptions.IgnoreCase);
                    var toReplace = paramMatch.Groups[1].Value + "\\b";
                
                    if (paramMatch.Success)
                    {
                        var space = paramMatch.Groups[2].Value;
                        var paramName = paramMatch.Groups[3].Value;
                        var value = GetParameterValue(parameters, paramName);
                        var newValue = !string.IsNullOrEmpty(value) ? space + value : string.Empty;

                        netlistTemplate = Regex.Replace(netlistTemplate, toReplace, newValue, RegexOptions.IgnoreCase);
                    }
                }
                else
                {
                    // The quoted token is escaped because it may hold regex metacharacters such as
                    // "." or "(".
                    var toReplace = Regex.Escape(paramMatch.Groups[1].Value);
                    var space = paramMatch.Groups[2].Value;
                    var paramName = paramMatch.Groups[3].Value;
                    var value = GetParameterValue(parameters, paramName);
                    var newValue = !string.IsNullOrEmpty(value) ? space + value : string.Empty;
                    
                    netlistTemplate = Regex.Replace(netlistTemplate, toReplace, newValue, RegexOptions.IgnoreCase);
                }
            } while (paramMatch.Success);
        }

        private void ReplaceNodes(ref string netlistTemplate, IComponentImplementation implementation, IComponent component, IPart part, 
            string spicePrefix, string componentName)
        {
            // Each binding pairs a schematic pin number with the model pin names that map to it.
            var modelPinsBySchPin = ParsePortMap(implementation);

            netlistTemplate = Regex.Replace(netlistTemplate, @"%(\w+)", match =>
            {
                var modelPinName = match.Groups[1].Value;
                // Pins of this part are searched first, matched by part ID; if none fits, any pin
                // of the component with that number is accepted.
                var schPin = GetPartPinByModelPinName(modelPinsBySchPin, part, modelPinName) ??
                             GetCompPinByModelPinName(modelPinsBySchPin, component, modelPinName);

                var logicalNet = schPin != null ? INetItemHelper.DM_OwnerNetLogical(schPin) : null;
                // A missing pin or a pin without a logical net gets a synthetic node name instead.
                if (logicalNet == null)
                    return CreateExtraNet(spicePrefix, componentName, modelPinName);

                var net = INetItemHelper.DM_OwnerNetPhysical(schPin) != null ? schPin.DM_FlattenedNetName() : schPin.DM_NetName();
                net = net ?? string.Empty;
                
                // A net whose name equals gndNodeName, ignoring case, becomes "0", the SPICE
                // ground node.
                return string.Equals(net, gndNodeName, StringComparison.OrdinalIgnoreCase) ? "0" : net;
            }, RegexOptions.IgnoreCase);
        }

        private void GetAndRemoveGeneratedModelText(ref string netlistTemplate, string syntax)
        {
            // The search is ordinal and only for CRLF, so only a line beginning with "." after a
            // CRLF line break starts the model text; everything from there to the end is moved
            // into generatedModels and cut from the element.
            var found = netlistTemplate.IndexOf("\r\n.", StringComparison.Ordinal);
            if (found != -1)
            {
                var text = netlistTemplate.Substring(found + "\r\n".Length);
                generatedModels.Add(new Model
                {
                    Syntax = syntax,
                    Text = text
                });
                netlistTemplate = netlistTemplate.Remove(found);
            }
        }

        private void ReplaceNewLine(ref string netlistTemplate)
        {
            netlistTemplate = netlistTemplate.Replace("\\n", System.Environment.NewLine);
        }

        private void SetComponentWithModel(IComponent component, string netlistTemplate)
        {
            var hasModelParam = Regex.IsMatch(netlistTemplate, @"@MODEL\b", RegexOptions.IgnoreCase);
            var hasModelName = Regex.IsMatch(netlistTemplate, @"\bGENERATED_MODEL_@DESIGNATOR\b", RegexOptions.IgnoreCase);
            if (hasModelParam || hasModelName)
                componentWithModels.Add(component);
        }

        /// <summary>
        /// Applies only to parts marked ExcludeFromSimulation: current sources get " OFF" appended,
        /// voltage sources become empty and are then dropped, and other prefixes stay unchanged.
        /// </summary>
        private void ReplaceSources(ref string netlistTemplate, string spicePrefix, bool disabled)
        {
            if (!disabled)
                return;

            if (string.Equals(spicePrefix, "I", StringComparison.OrdinalIgnoreCase))
                netlistTemplate = netlistTemplate.TrimEnd() + " OFF";
            else if (string.Equals(spicePrefix, "V", StringComparison.OrdinalIgnoreCase))
                netlistTemplate = string.Empty;
        }

        private List<Tuple<string, string[]>> ParsePortMap(IComponentImplementation implementation)
        {
            var bindings = new List<Tuple<string, string[]>>();

            var portMap = implementation.DM_PortMap();
            if (string.IsNullOrEmpty(portMap))
                return bindings;

            // A port map such as "(1:B)(2:C,E)" gives ("1", [B]) and ("2", [C, E]); model pin
            // lists are split on commas and spaces.
            var matches = Regex.Matches(portMap, @"\((.+?):(.+?)\)", RegexOptions.IgnoreCase);
            foreach (Match match in matches)
            {
                var position = match.Groups[1].Value;
                var modelPins = match.Groups[2].Value.Split(new []{ ',', ' '}, StringSplitOptions.RemoveEmptyEntries);
                bindings.Add(new Tuple<string, string[]>(position, modelPins));
            }

            return bindings;
        }

        private INetItem GetPartPinByModelPinName(List<Tuple<string, string[]>> modelPinsBySchPin, IPart part, string modelPinName)
        {
            return GetSchPinByModelPinName(modelPinsBySchPin, part, modelPinName, pin => pin?.DM_PartID() == part.DM_PartID());
        }

        private INetItem GetCompPinByModelPinName(List<Tuple<string, string[]>> modelPinsBySchPin, IComponent component, string modelPinName)
        {
            bool CheckPin(INetItem pin) => pin != null;
            return GetSchPinByModelPinName(modelPinsBySchPin, component, modelPinName, CheckPin);
        }

        private INetItem GetSchPinByModelPinName(List<Tuple<string, string[]>> modelPinsBySchPin, IPart part, string modelPinName, Func<INetItem, bool> condition)
        {
            foreach (var pair in modelPinsBySchPin)
            {
                // Model pin names match ignoring case; the first binding whose pin passes the
                // condition wins.
                if (!pair.Item2.Contains(modelPinName, StringComparer.OrdinalIgnoreCase))
                    continue;

                var position = pair.Item1;
                var pin = GetPartSchPinByNumber(part, position);
                if (condition(pin))
                    return pin;
            }
            return null;
        }

        private INetItem GetPartSchPinByNumber(IPart part, string pinNumber)
        {
            var pinsCount = part.DM_PinCount();
            for (var i = 0; i < pinsCount ; i++)
            {
                var pin = IPartHelper.DM_Pins(part, i);
                // Pin numbers are compared ordinally, so "1" and "01" differ.
                if (string.Equals(pin.DM_PinNumber(), pinNumber, StringComparison.Ordinal))
                    return pin;
            }
            return null;
        }

        private string CreateExtraNet(string spicePrefix, string componentName, string modelPinName)
        {
            // Special check for the Ebers-Moll (substrate node is always extra node)
            if (IsBjtSubstrateNode(spicePrefix, modelPinName))
                return null;

            // Example: component "Q1" and model pin "3" give "ExtraNet_Q1_3".
            return $"ExtraNet_{componentName}_{modelPinName}";
        }

        private bool IsBjtSubstrateNode(string spicePrefix, string modelPinName)
        {
            // Only a "Q" prefix with model pin exactly "4" counts as the substrate pin.
            return string.Equals(spicePrefix, "Q", StringComparison.OrdinalIgnoreCase) && modelPinName == "4";
        }

        private string ConstructComponentName(string spicePrefix, string designator)
        {
            // Example with the flag set: prefix "C" and designator "C5" give "CC5"; with the flag
            // off the designator is used as is.
            return !duplicateSpicePrefixes ? designator : $"{spicePrefix}{designator}";
        }

        private bool IsCodeModelComponent(string spicePrefix)
        {
            return string.Equals(spicePrefix, "A", StringComparison.OrdinalIgnoreCase);
        }

        private string GetAllCodeModelElementsOnce()
        {
            // A non-empty block means it was already emitted; if the generator returns nothing,
            // the next "A" part asks again.
            if (!string.IsNullOrEmpty(codeModelElements))
                return null;
            codeModelElements = GetAllCodeModelElements();
            return codeModelElements;
        }
        
        private string GetAllCodeModelElements()
        {
            // Generate is called before GetComponentsText so the text reflects the current run;
            // with no generator the result is null.
            codeModelsGenerator?.Generate();
            return codeModelsGenerator?.GetComponentsText()?.Trim();
        }

        /// <summary>
        /// Parameter names are matched ignoring case, and Add keeps the first value instead of
        /// throwing on duplicates; the hiding "new" Add applies only when called through the
        /// Parameters type.
        /// </summary>
        public class Parameters : Dictionary<string, string>
        {
            public Parameters() : base(StringComparer.OrdinalIgnoreCase)
            {

            }

            public new void Add(string name, string value)
            {
                if (!ContainsKey(name))
                    base.Add(name, value);
            }
        }
    }
}
