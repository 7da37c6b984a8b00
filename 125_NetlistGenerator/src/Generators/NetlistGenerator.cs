/*
 * Builds a SPICE-style netlist text for a schematic document by running a fixed sequence of
 * section generators and appending each section's text in order, ending with ".END". Initialize
 * resolves the source document and parses the parameter string into OutputSettings. It then
 * derives net names, probes, output expressions and save names, which later sections read from
 * fields. The elements section returns the models it generated and the components that use them
 * through out parameters. The models section consumes these and produces the list of components
 * with unfound models. If element generation fails, the remaining sections and the trailer are not
 * written.
 */
using EDP;
using SCH;
using BrivoMex.Common.DocumentViews.Helpers;
using BrivoMex.Common.DocumentViews.Models.Analysis;
using BrivoMex.Common.DocumentViews.Models.Analysis.Settings;
using BrivoMex.Common.DocumentViews.Models.Config;
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using NetlistGenerator.Helpers;
using ConfigUtils = BrivoMex.Common.DocumentViews.Models.Config.Utils;

namespace NetlistGenerator.Generators {
    /// <summary>
    /// Fields are filled by Initialize and by the elements step during one Generate run. Document
    /// and Parameters must be set before Generate is called, because Initialize reads both.
    /// </summary>
    public class NetlistGenerator : GeneratorBase {
        private IDocument sourceDocument;
        private OutputSettings outputSettings;
        private string spiceRefNetName;
        private List<string> netNames;
        private List<ISimProbe> simProbes;
        private string fileName;
        /// <summary>
        /// Keyed by analysis name "DC", "TRAN" or "AC". An empty-string key holds profile-loaded
        /// expressions when none of those keys has any expression.
        /// </summary>
        private Dictionary<string, List<OutputExpression>> outputExpressions;
        /// <summary>
        /// Used as the fallback save target and handed to the plots and probes section.
        /// </summary>
        private string firstNetVariable;
        /// <summary>
        /// Save targets that are distinct case-insensitively and sorted, passed to the analysis
        /// setup section.
        /// </summary>
        private List<string> saveNames;
        private bool duplicateSpicePrefixes;
        /// <summary>
        /// Filled through out parameters by the elements generator and later read by the models
        /// generator, so GenerateElements must run before GenerateModels.
        /// </summary>
        private List<ModelsGenerator.Model> generatedModels;
        private List<IComponent> componentWithModels;
        private List<IComponent> componentsWithUnfoundModels;
        private ICodeModelsGenerator codeModelsGenerator;
        /// <summary>
        /// Taken at the start of Initialize, so the time limit also counts the setup work done
        /// before element generation.
        /// </summary>
        private DateTimeOffset generationStart;

        /// <summary>
        /// Milliseconds, compared against the time elapsed since generationStart when the time
        /// limit option is on.
        /// </summary>
        private const int MaxGenerationTime = 200;

        public IDocument Document { get; set; }
        public string Parameters { get; set; }

        /// <summary>
        /// Null before Generate and an empty list after Initialize; it holds real results only once
        /// GenerateModels has run.
        /// </summary>
        public List<IComponent> ComponentsWithUnfoundModels => componentsWithUnfoundModels;

        /// <summary>
        /// A false Initialize (no source document) writes nothing. An element failure stops before
        /// saves, options, analysis setup, global parameters, models and the ".END" trailer.
        /// </summary>
        protected override void Generate() {
            if (!Initialize()) {
                return;
            }

            GenerateHeader();
            GenerateSpiceBlocks();
            GenerateElements();
            // Success reflects the elements generator only, so this check decides whether any of
            // the later sections are written.
            if (!Success) {
                return;
            }

            GenerateSaves();
            GeneratePlotsAndProbes();
            GenerateSpiceOptions();
            GenerateAnalysisSetup();
            GenerateGlobalParameters();
            GenerateModels();
            GenerateTrailer();
        }

        private bool Initialize() {
            generationStart = DateTimeOffset.Now;
            sourceDocument = GetSourceDocument(Document, Parameters);
            if (sourceDocument == null) {
                // Without a source document no section runs, so the generated text stays empty.
                return false;
            }
            outputSettings = ParseOutputSettings(Parameters);
            // The reference net is excluded from the net list and is also passed to the elements
            // generator.
            spiceRefNetName = outputSettings.AdvancedSettings.SpiceRefNetName.ActualValue;

            netNames = GetNetNames(sourceDocument, spiceRefNetName);
            simProbes = GetSimProbes(sourceDocument, outputSettings);
            fileName = GetFileName(sourceDocument);
            // These derivations must run in this order: output expressions need the net names, and
            // save names need the probes, the expressions and the first net variable.
            outputExpressions = GetOutputExpressions(outputSettings, Parameters, netNames, outputSettings.ShowMessages, fileName);
            firstNetVariable = GetFirstNetVariable(netNames);
            saveNames = GetSaveNames(simProbes, outputExpressions, firstNetVariable);
            // NeedToDuplicateSpicePrefixes returns true, so the header, SPICE blocks and elements
            // generators are all given true.
            duplicateSpicePrefixes = NeedToDuplicateSpicePrefixes();
            generatedModels = new List<ModelsGenerator.Model>();
            componentWithModels = new List<IComponent>();
            componentsWithUnfoundModels = new List<IComponent>();
            // One instance is shared by the elements and models generators.
            codeModelsGenerator = Imports.GetCodeModelsGenerator(Document, Parameters);

            return true;
        }

        private void GenerateHeader() {
            bool needShowMeasTableChart = NeedShowMeasTableChart(outputSettings);
            var generator = new HeaderGenerator(fileName, duplicateSpicePrefixes, needShowMeasTableChart);
            AddGeneratedText(generator, true);
        }

        private void GenerateSpiceBlocks() {
            var generator = new SpiceBlocksGenerator(sourceDocument, duplicateSpicePrefixes);
            AddGeneratedText(generator, true);
        }

        private void GenerateElements() {
            // Without the time limit the callback returns true every time, so element generation
            // is never cut short by elapsed time.
            Func<bool> checkContinueGeneration = ForcedTrue;
            if (outputSettings.TimeLimit) {
                checkContinueGeneration = CheckGenerationTime;
            }

            // With the limit on, the callback turns false once 200 ms have passed since Initialize
            // started. The out parameters replace the empty lists created in Initialize.
            var generator = new ElementsGenerator(sourceDocument, codeModelsGenerator, spiceRefNetName, duplicateSpicePrefixes,
                out generatedModels, out componentWithModels, checkContinueGeneration);
            AddGeneratedText(generator, true);
            // Copying the generator's result lets Generate skip the remaining sections.
            Success = generator.Success;
        }

        private void GenerateSaves() {
            var generator = new SavesGenerator(Parameters);
            AddGeneratedText(generator, true);
        }

        private void GeneratePlotsAndProbes() {
            var generator = new PlotsAndProbesGenerator(simProbes, outputExpressions, firstNetVariable);
            AddGeneratedText(generator, true);
        }

        private void GenerateSpiceOptions() {
            var generator = new SpiceOptionsGenerator(outputSettings.AdvancedSettings.SpiceOptions,
                outputSettings.AdvancedSettings.IntegrationMethod);
            // Options are the only section appended without a trailing blank line, so the analysis
            // setup text follows them directly.
            AddGeneratedText(generator, false);
        }

        private void GenerateAnalysisSetup() {
            var generator = new AnalysisSetupGenerator(sourceDocument, outputSettings, saveNames, netNames);
            AddGeneratedText(generator, true);
        }

        private void GenerateGlobalParameters() {
            var generator = new GlobalParametersGenerator(outputSettings.AdvancedSettings.GlobalParameters);
            AddGeneratedText(generator, true);
        }

        private void GenerateModels() {
            // componentsWithUnfoundModels is replaced here by the models generator's out list,
            // which ComponentsWithUnfoundModels then returns.
            var generator = new ModelsGenerator(sourceDocument, codeModelsGenerator, generatedModels,
                componentWithModels, out componentsWithUnfoundModels);
            AddGeneratedText(generator, true);
        }

        private void GenerateTrailer() {
            AddTextBlock(".END");
        }

        /// <summary>
        /// Sections whose text is null or empty are skipped entirely, including their blank
        /// separator line, so an empty section leaves no gap in the netlist.
        /// </summary>
        private void AddGeneratedText(GeneratorBase generator, bool addEmptyLine) {
            string text = generator.GeteratedText;
            if (string.IsNullOrEmpty(text)) {
                return;
            }

            AddTextBlock(text);
            if (addEmptyLine) {
                AddEmptyLine();
            }
        }

        /// <summary>
        /// A SheetsToNetlist value of exactly "1" selects the project's flattened document.
        /// Otherwise a Document parameter is looked up as a path in the project, falling back to
        /// the given document when it is absent or not found. A null document gives a null project,
        /// so the flattened case then returns null.
        /// </summary>
        private IDocument GetSourceDocument(IDocument document, string parameters) {
            IProject project = document?.DM_Project();
            parameters.GetParamValue("SheetsToNetlist", out string sheetsToNetlistText);
            if (sheetsToNetlistText == "1") {
                return project?.DM_DocumentFlattened();
            }

            if (!parameters.GetParamValue("Document", out string overrideDocument)) {
                return document;
            }

            IDocument overrideSheet = project?.DM_GetDocumentFromPath(overrideDocument);
            return overrideSheet ?? document;
        }

        /// <summary>
        /// Starts from default models, marks which analyses are enabled, then lets each config
        /// helper load its section from the parameter string in LoadProfile mode. Because
        /// parameters is this method's own copy of the string, changes the ref calls make to it are
        /// not seen by the caller.
        /// </summary>
        private OutputSettings ParseOutputSettings(string parameters) {
            var outputSettings = new OutputSettings {
                AnalysisSetup = AnalysisModelsConstructor.CreateAnalysisSetupModel(),
                AdvancedSettings = AnalysisModelsConstructor.CreateAdvancedSettingsModel(),
                OperatingPoint = parameters.AnalysisEnabled("OP_Analysis"),
                DcSweep = parameters.AnalysisEnabled("DC_Analysis"),
                Transient = parameters.AnalysisEnabled("TRAN_Analysis"),
                AcSweep = parameters.AnalysisEnabled("AC_Analysis"),
                TransferFunction = parameters.AnalysisEnabled("TF_Analysis"),
                PoleZero = parameters.AnalysisEnabled("PZ_Analysis"),
                Noise = parameters.AnalysisEnabled("Noise_Analysis")
            };

            AnalysisSetupModel analysisSetup = outputSettings.AnalysisSetup;
            AdvancedSettingsModel advancedSettings = outputSettings.AdvancedSettings;
            AnalysisConfig.SetOp(ref parameters, analysisSetup.OperationPoint, ParamSaveLoadType.LoadProfile);
            AnalysisConfig.SetDc(ref parameters, analysisSetup.DcSweep, ParamSaveLoadType.LoadProfile);
            AnalysisConfig.SetTran(ref parameters, analysisSetup.Transient, ParamSaveLoadType.LoadProfile);
            AnalysisConfig.SetAc(ref parameters, analysisSetup.AcSweep, ParamSaveLoadType.LoadProfile);
            SweepConfig.SetTempSweep(ref parameters, advancedSettings, ParamSaveLoadType.LoadProfile);
            SweepConfig.SetParamSweep(ref parameters, advancedSettings, ParamSaveLoadType.LoadProfile);
            SweepConfig.SetMonteCarlo(ref parameters, advancedSettings, ParamSaveLoadType.LoadProfile);
            SweepConfig.SetSensitivity(ref parameters, advancedSettings, ParamSaveLoadType.LoadProfile);
            SpiceOptionsConfig.SetOptions(ref parameters, advancedSettings, ParamSaveLoadType.LoadProfile);
            GlobalParametersConfig.SetGlobalParameters(ref parameters, advancedSettings, ParamSaveLoadType.LoadProfile);

            parameters.GetParamValue("DoLimitTime", out string doLimitTime);
            outputSettings.TimeLimit = ConfigUtils.StringToBool(doLimitTime);
            // ShowMessages defaults to true. It is false only when the ShowMessages parameter is
            // present and StringToBool turns its value into false.
            outputSettings.ShowMessages = !(parameters.GetParamValue("ShowMessages", out string showMessages) &&
                                            !ConfigUtils.StringToBool(showMessages));
            return outputSettings;
        }

        private List<ISimProbe> GetSimProbes(IDocument document, OutputSettings settings) {
            var simProbeManager = GetSimProbeManager();
            var project = document?.DM_Project();
            simProbeManager?.LoadFromProject(project);
            var result = new List<ISimProbe>();
            string documentPath = document?.DM_FullPath();
            // A missing probe manager gives a count of zero, so the result is then an empty list.
            int probeCount = simProbeManager?.GetProbeCount() ?? 0;
            for (int i = 0; i < probeCount; i++) {
                var probe = simProbeManager.GetProbe(i);
                if (NeedToIncludeProbe(probe, documentPath, settings)) {
                    result.Add(probe);
                }
            }

            return result;
        }

        /// <summary>
        /// A probe is kept only when it is enabled for a selected analysis and its first schematic
        /// probe belongs to the source document, comparing full paths case-insensitively.
        /// </summary>
        private bool NeedToIncludeProbe(ISimProbe probe, string documentPath, OutputSettings settings) {
            if (!IsProbeEnabled(probe, settings)) {
                return false;
            }
            var schProbe = probe?.GetProbeSchProbe(0);
            return string.Equals(schProbe?.DM_OwnerDocumentFullPath(), documentPath, StringComparison.OrdinalIgnoreCase);
        }

        private bool IsProbeEnabled(ISimProbe probe, OutputSettings settings) {
            if (probe.HasFatalErrors()) {
                return false;
            }

            // When no analysis is selected, a probe counts as enabled if it is enabled for the
            // operating point analysis.
            if (settings.OperatingPoint == false && settings.DcSweep == false && settings.Transient == false &&
                settings.AcSweep == false && settings.TransferFunction == false && settings.PoleZero == false &&
                settings.Noise == false) {
                return probe.GetProbeEnabledForAnalysis(TSimAnalysisType.eSAT_OP);
            }
            // Otherwise the probe must be enabled for at least one analysis that is also selected.
            // AC sweep is checked against the small-signal analysis type.
            if (settings.OperatingPoint && probe.GetProbeEnabledForAnalysis(TSimAnalysisType.eSAT_OP)) {
                return true;
            }
            if (settings.DcSweep && probe.GetProbeEnabledForAnalysis(TSimAnalysisType.eSAT_DC)) {
                return true;
            }
            if (settings.Transient && probe.GetProbeEnabledForAnalysis(TSimAnalysisType.eSAT_Transient)) {
                return true;
            }
            if (settings.AcSweep && probe.GetProbeEnabledForAnalysis(TSimAnalysisType.eSAT_SmallSignal)) {
                return true;
            }
            if (settings.TransferFunction && probe.GetProbeEnabledForAnalysis(TSimAnalysisType.eSAT_TF)) {
                return true;
            }
            if (settings.PoleZero && probe.GetProbeEnabledForAnalysis(TSimAnalysisType.eSAT_PoleZero)) {
                return true;
            }
            return settings.Noise && probe.GetProbeEnabledForAnalysis(TSimAnalysisType.eSAT_Noise);
        }

        private ISimProbeManager GetSimProbeManager() {
            var simSupportServer = global::NetlistGenerator.Helpers.Utils.GetSimSupportServer();
            return simSupportServer?.GetSimProbeManager();
        }

        private string GetFileName(IDocument document) {
            IProject project = document?.DM_Project();
            var freeDocumentsProject = (DXP.GlobalVars.DXPWorkSpace as IWorkspace)?.DM_FreeDocumentsProject();
            // For a document in the workspace's free-documents project, the document's own file
            // name is used; otherwise the project's file name is used. The result names the header
            // and the source of info messages.
            return project == freeDocumentsProject ? document?.DM_FileName() : project?.DM_ProjectFileName();
        }

        private Dictionary<string, List<OutputExpression>> GetOutputExpressions(OutputSettings settings, string parameters,
            List<string> nets, bool showMessages, string fileName) {
            var constants = Imports.GetSimulationConstants();

            // Names starting with a digit, or equal case-insensitively to a simulation constant,
            // count as constants and are never rewritten as V(...) by FixLegacyExpression.
            bool IsConstant(string value) {
                return char.IsDigit(value.FirstOrDefault()) || constants.Contains(value, StringComparer.OrdinalIgnoreCase);
            }

            var nonConstantNets =
                nets.Where(x => !string.IsNullOrEmpty(x) && !IsConstant(x)).ToList();

            // Used only as the source name on info messages; for example, "amp.PrjPcb" becomes
            // "amp.nsx".
            string netlistName = Path.ChangeExtension(fileName, ".nsx");
            var expressions = new Dictionary<string, List<OutputExpression>>();
            if (settings.DcSweep) {
                expressions.Add("DC",
                    GetAnalysisOutputExpressions(settings.AnalysisSetup.DcSweep.OutputExpressions, nonConstantNets, showMessages, netlistName));
            }
            if (settings.Transient) {
                expressions.Add("TRAN",
                    GetAnalysisOutputExpressions(settings.AnalysisSetup.Transient.OutputExpressions, nonConstantNets,
                        showMessages, netlistName));
            }
            if (settings.AcSweep) {
                expressions.Add("AC",
                    GetAnalysisOutputExpressions(settings.AnalysisSetup.AcSweep.OutputExpressions, nonConstantNets, showMessages, netlistName));
            }

            // Profile expressions are loaded when every analysis list is empty, including when no
            // DC, transient or AC analysis is selected. For example, DC selected with no enabled
            // expressions gives {"DC": [], "": profile list}.
            if (!expressions.Any(pair => pair.Value.Any())) {
                expressions.Add(string.Empty, LoadProfileExpressions(parameters, nonConstantNets, showMessages, netlistName));
            }
            return expressions;
        }

        private List<OutputExpression> GetAnalysisOutputExpressions(List<OutputExpression> expressions, List<string> nonConstantNets,
            bool showMessages, string netlistName) {
            // Only enabled expressions are kept. Each is rebuilt with X and Y passed through
            // FixLegacyExpression, while name, units, plot, axis, color and measurement data are
            // carried over.
            return expressions.Where(x => x.Enabled).Select(x => new OutputExpression(FixLegacyExpression(x.ExpressionX, nonConstantNets, showMessages, netlistName), FixLegacyExpression(x.ExpressionY, nonConstantNets, showMessages, netlistName), x.Name, x.Units, x.Plot, x.Axis, x.Color) {
                Measurements = x.Measurements,
                MeasHistoInfoList = x.MeasHistoInfoList,
                MeasPlotInfoList = x.MeasPlotInfoList,
                MeasSensInfo = x.MeasSensInfo,
            }).ToList();
        }

        private List<OutputExpression> LoadProfileExpressions(string parameters, List<string> nonConstantNets, bool showMessages, string netlistName) {
            var expressions = new List<OutputExpression>();
            // Reads Variable0, Variable1 and so on, and stops at the first index whose parameter
            // is missing, so a gap ends the list. The plot, axis, name, units and color for that
            // index are loaded into the new expression through the GetOrSetParam setters.
            for (int index = 0; parameters.GetParamValue("Variable" + index, out string profileExpression); index++) {
                string expressionY = FixLegacyExpression(profileExpression, nonConstantNets, showMessages, netlistName);
                var expression = new OutputExpression(string.Empty, expressionY, "", "", 0, 0, 8421504);
                ConfigUtils.GetOrSetParam(ref parameters, "VariablePlot" + index, expression.Plot, x => { expression.Plot = x; }, ParamSaveLoadType.LoadProfile);
                ConfigUtils.GetOrSetParam(ref parameters, "VariableAxis" + index, expression.Axis, x => { expression.Axis = x; }, ParamSaveLoadType.LoadProfile);
                ConfigUtils.GetOrSetParam(ref parameters, "VariableName" + index, expression.Name, x => { expression.Name = x; }, ParamSaveLoadType.LoadProfile);
                ConfigUtils.GetOrSetParam(ref parameters, "VariableUnits" + index, expression.Units, x => { expression.Units = x; }, ParamSaveLoadType.LoadProfile);
                ConfigUtils.GetOrSetParam(ref parameters, "VariableColor" + index, expression.Color, x => { expression.Color = x; }, ParamSaveLoadType.LoadProfile);
                expressions.Add(expression);
            }
            return expressions;
        }

        private string FixLegacyExpression(string expression, List<string> nonConstantNets, bool showMessage, string netlistName) {
            // Group 1 matches when the net name already follows "V(" or "D(" inside the same
            // parentheses. Such matches are returned unchanged, and a bare net name is wrapped as
            // V(name).
            string WrapNetName(Match match) {
                if (match.Groups[1].Success) {
                    return match.Value;
                }
                string netName = match.Groups[2].Value;
                return "V(" + netName + ")";
            }

            string result = expression;
            var messagesManager = DXP.GlobalVars.DXPWorkSpace.DM_MessagesManager();
            // Nets are applied one at a time over the running result. With nonConstantNets ["IN",
            // "OUT"], "OUT-IN" becomes "V(OUT)-V(IN)", while "V(OUT)" is left alone because group
            // 1 captures "V(". Names are regex-escaped so characters such as "+" match literally.
            foreach (string name in nonConstantNets) {
                string escapedName = Regex.Escape(name);
                result = Regex.Replace(result, @"([VD]\([^)]*?)?(" + RegExpUtils.AddWordBoundaries(escapedName) + ")",
                    WrapNetName, RegexOptions.IgnoreCase);
            }

            // An unchanged expression is returned as given, and no message is posted.
            if (string.Equals(result, expression, StringComparison.OrdinalIgnoreCase)) {
                return expression;
            }

            // The info message shows the old and new expressions, uses the first entry of the
            // error-level icon indexes and names the netlist file as its source.
            if (showMessage) {
                string shortDescr = "Info";
                var description = "The Output Expression \"" + expression +
                                       "\" uses the old node voltage syntax. The new expression \"" + result +
                                       "\" will be used instead";
                string module = "MixedSim";
                int iconIndex = DXP.DXPConstant.ImageIndexErrorLevels[0];
                messagesManager.AddMessage(shortDescr, description, module, netlistName, string.Empty, string.Empty, iconIndex,
                    false, string.Empty, string.Empty);
            }

            return result;
        }

        /// <summary>
        /// Expression saves come first, then probe saves. If both give nothing, the first net
        /// variable is used, which may itself be an empty string. Case-only duplicates collapse to
        /// the first one seen, and the list is then sorted with the default string comparer.
        /// </summary>
        private List<string> GetSaveNames(List<ISimProbe> probes, Dictionary<string, List<OutputExpression>> expressions,
            string firstNetVariable) {
            var saveList = new List<string>();
            saveList.AddRange(GetSavesFromExpressions(expressions));
            saveList.AddRange(GetSavesFromProbes(probes));
            if (saveList.Count == 0) {
                saveList.Add(firstNetVariable);
            }
            var result = saveList.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            result.Sort();
            return result;
        }

        private List<string> GetSavesFromProbes(List<ISimProbe> probes) {
            var result = new List<string>();
            foreach (var probe in probes) {
                GetSavesFromSingleProbe(result, probe);
            }
            return result;
        }

        /// <summary>
        /// A name beginning with "-" is saved without the dash. A "V(a,b)" name is split at the
        /// first comma into "a" and "b", without the closing parenthesis. A net probe is saved as
        /// V(name), and anything else is saved as written.
        /// </summary>
        private void GetSavesFromSingleProbe(List<string> saveList, ISimProbe probe) {
            if (probe == null) {
                return;
            }
            string probeName = probe.GetProbeName();
            int commaPos = probeName.IndexOf(",", StringComparison.Ordinal);
            // The dash check runs first, so "-V(a,b)" is saved as "V(a,b)" rather than being
            // split.
            if (probeName.StartsWith("-")) {
                saveList.Add(probeName.Substring(1));
            }
            else if (commaPos != -1 && probeName.StartsWith("V(") && probeName.EndsWith(")")) {
                // For "V(in,out)", commaPos is 4, so Substring(2, 2) gives "in" and Substring(5, 9
                // - 4 - 2) gives "out", leaving out the closing parenthesis.
                saveList.Add(probeName.Substring(2, commaPos - 2));
                saveList.Add(probeName.Substring(commaPos + 1, probeName.Length - commaPos - 2));
            }
            else if (probe.GetProbeProbeType() == TSimProbeType.eSPT_Net) {
                saveList.Add("V(" + probeName + ")");
            }
            else {
                saveList.Add(probeName);
            }
        }

        private IEnumerable<string> GetSavesFromExpressions(Dictionary<string, List<OutputExpression>> expressions) {
            foreach (var pair in expressions) {
                foreach (var expr in pair.Value) {
                    // ExpressionX is skipped when empty, but ExpressionY is yielded for every
                    // expression.
                    if (!string.IsNullOrEmpty(expr.ExpressionX)) {
                        yield return expr.ExpressionX;
                    }
                    yield return expr.ExpressionY;
                }
            }
        }

        /// <summary>
        /// The reference net is left out, matched case-insensitively, and the rest are sorted so
        /// the first entry is the smallest name under the default comparer.
        /// </summary>
        private List<string> GetNetNames(IDocument document, string gndName) {
            var nets = new List<string>();
            int netCount = document.DM_NetCount();
            for (int i = 0; i < netCount; i++) {
                var net = document.DM_Nets(i);
                string netName = net.DM_NetName();
                if (!string.Equals(netName, gndName, StringComparison.OrdinalIgnoreCase)) {
                    nets.Add(netName);
                }
            }
            nets.Sort();
            return nets;
        }

        /// <summary>
        /// For nets ["IN", "OUT"] this returns "V(IN)". An empty list or an empty first name gives
        /// an empty string.
        /// </summary>
        private string GetFirstNetVariable(List<string> nets) {
            string net = nets.FirstOrDefault();
            return string.IsNullOrEmpty(net) ? string.Empty : "V(" + net + ")";
        }

        private bool NeedToDuplicateSpicePrefixes() {
            return true;
        }

        /// <summary>
        /// Turns false once MaxGenerationTime milliseconds have passed since Initialize started. It
        /// is passed to the elements generator as its continue check.
        /// </summary>
        private bool CheckGenerationTime() {
            return (DateTimeOffset.Now - generationStart).TotalMilliseconds < MaxGenerationTime;
        }

        private bool ForcedTrue() {
            return true;
        }

        /// <summary>
        /// True when at least one selected analysis among DC, AC and transient has
        /// ShowMeasTableChart set. The header generator receives this flag.
        /// </summary>
        private bool NeedShowMeasTableChart(OutputSettings settings) {
            AnalysisSetupModel analysisSetup = settings.AnalysisSetup;
            return settings.DcSweep && analysisSetup.DcSweep.ShowMeasTableChart ||
                   settings.AcSweep && analysisSetup.AcSweep.ShowMeasTableChart ||
                   settings.Transient && analysisSetup.Transient.ShowMeasTableChart;
        }
    }
}
