/*
 * Moves a component's simulation model data between an ImplementationData store and an editing
 * data source. LoadData copies the stored fields into the data source, and SaveData writes the
 * edited values back and persists them. The class also builds editors from the current or copied
 * parameter sets, lists parameters, parts and pin rows for the editor, and produces SPICE-style
 * netlist text from the netlist template, the parameters, the model file and the global
 * parameters. Pin rows come from the component pin list and the excluded parts in
 * ImplementationData; TrySmartPortMapping and SetPinOrderForPart then rewrite the model pin
 * choices of parts built by GetParts. Several virtual members return empty defaults.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Dxp.Classes;
using Melnotro.Edp.Interfaces;
using IntegratedLibrary;
using RT_IntegratedLibrary;
using SimModel.DataModels.ImplementationsData;
using SimModel.Infrastructure;
using SimModel.Models;
using SimModel.Models.Editors;
using SimModel.Models.Parameters;
using SimModel.Models.Parts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using SimModel.DataModels.ImplementationsData.SchImplementationsData;

namespace SimModel.Repositories
{
    /// <summary>
    /// The constructor is protected, so instances come only from derived types, which can change
    /// behavior through the virtual members.
    /// </summary>
    public class BaseRepository : IRepository
    {
        /// <summary>
        /// These are the edit contexts in which LoadModelFile forces a reload: the schematic
        /// library and the integrated library contexts.
        /// </summary>
        private readonly TModelEditContext[] libraryContext;
        /// <summary>
        /// IsPCBLibrary upper-cases a document kind before comparing it with these entries, and
        /// GetLibraryPath skips the matching libraries.
        /// </summary>
        private readonly string[] excludedLib;

        /// <summary>
        /// A repository of the component's model data, opened in the context given. Libraries are
        /// reloaded in the library contexts, and PCB libraries are never looked into.
        /// </summary>
        protected BaseRepository(ImplementationData implementationData, TModelEditContext? context)
        {
            ImplementationData = implementationData;
            // Context is nullable, and a null context never forces a reload in LoadModelFile.
            Context = context;
            libraryContext = new[] { TModelEditContext.eModelEditContext_SchLib, TModelEditContext.eModelEditContext_IntLib };
            excludedLib = new[] { "PCBLIB", "PCB3DLIB" };
        }

        #region Properties
        /// <summary>
        /// Gets a reference to the model data of the component.
        /// </summary>
        protected ImplementationData ImplementationData { get; }

        /// <summary>
        /// Gets or sets the context, in which library are opened, when processing.
        /// </summary>
        protected TModelEditContext? Context { get; set; }

        /// <summary>
        /// Gets the dialog caption.
        /// </summary>
        public virtual string GetDialogCaption()
        {
            return Properties.Resources.DialogTitle;
        }
        #endregion

        #region Methods - Public

        #region SimModel

        /// <summary>
        /// Attempts to select the model from the specified source.
        /// 
        /// Can return null reference, if the source type is not supported or, 
        /// if the operation is not supported from the current context.
        /// </summary>
        public virtual ModelSelectionResult TrySelectModel(ModelSource source)
        {
            // This virtual default returns the empty result for every source.
            return ModelSelectionResult.EmptyResult;
        }

        /// <summary>
        /// Cleanups state, previously set to this repository instance, 
        /// e.g. disconnect reference to listener, to avoid memory leaks.
        /// </summary>
        public virtual void CleanUp()
        {
            // intentionally empty.
        }

        /// <summary>
        /// Gets the part preview information for 
        /// the specified part and sub-part.
        /// </summary>
        public virtual SchSymbolPartPreviewInfo GetCurrentPartInfo(PartModel part)
        {
            // This default returns null for any part; the protected overload further down builds
            // preview info when a component is supplied.
            return null;
        }

        /// <summary>
        /// Checks if the part should be excluded 
        /// from model consideration
        /// </summary>
        /// <param name="part">The part.</param>
        /// <returns>
        ///   <c>true</c> if part should be excluded 
        /// from model consideration; otherwise, <c>false</c>.
        /// </returns>
        public bool IsPartExcluded(PartModel part)
        {
            // Exclusion is keyed by part number only, so two PartModel instances with the same
            // number share one flag.
            return ImplementationData.GetIsPartExcluded(part.PartNumber);
        }

        /// <summary>
        /// Excludes or includes the part.
        /// </summary>
        /// <param name="part">The part.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public void ExcludePart(PartModel part, bool value)
        {
            // This writes the same per-part-number flag that IsPartExcluded reads.
            ImplementationData.SetIsPartExcluded(part.PartNumber, value);
        }

        /// <summary>
        /// Saves the edited model data of <paramref name="dataSource"/> back to the model.
        /// </summary>
        public virtual void SaveData(IImplementationDataSource dataSource, bool ignoreEmptyLocation, bool ignoreCacheLocation)
        {

            // Kind, sub-kind and name are always copied, but the location below is written only
            // when both ignore flags allow it.
            ImplementationData.ModelKind = dataSource.LegacyModelKind;
            ImplementationData.ModelSubKind = dataSource.LegacyModelSubKind;
            ImplementationData.ModelName = dataSource.ModelName;
            string modelSource = this.GetModelSource(dataSource);
            // With ignoreEmptyLocation set, a null or empty source leaves the stored location
            // unchanged; with it cleared, even an empty string overwrites the location.
            if (!ignoreEmptyLocation || !String.IsNullOrEmpty(modelSource))
            {
                // With ignoreCacheLocation set, a location that SimModelCacheImports reports as a
                // cache library is not stored as ModelLocation, while the cache path itself is
                // still saved in ModelCacheLocation below.
                if (!ignoreCacheLocation || !SimModelCacheImports.IsCacheLibrary(modelSource))
                {
                     ImplementationData.ModelLocation = modelSource;
                }
            }
            // dataSource.ModelEditor must be set here, because the prefix, the netlist template
            // and the port map are all read from it.
            ImplementationData.ModelPrefix = dataSource.ModelEditor.SpicePrefix;
            // The template is rebuilt from the editor and the current parameters, so it may carry
            // an appended .MODEL line (see GetNetlistTemplate).
            ImplementationData.ModelNetlist = this.GetNetlistTemplate(dataSource);
            ImplementationData.ModelMap = dataSource.ModelEditor.PortMapping.GetPortMapAsString();
            ImplementationData.ModelUseComponentLibrary = dataSource.UseIntegratedLibrary;
            ImplementationData.Syntax = dataSource.Syntax;
            ImplementationData.ModelCacheLocation = dataSource.ModelCacheLocation;
            // The display name of the attached source is stored; LoadData maps it back to the enum
            // with GetSourceByName, using the same list.
            ImplementationData.Source = GetSourceName(dataSource.Sources, dataSource.AttachedModelSource);

            // The order matters: edited values are first pushed into the editor's parameter
            // dictionary, and that dictionary is then copied into ImplementationData before
            // saving.
            UpdateParameters(dataSource.ModelEditor, dataSource.Parameters);
            ImplementationData.UpdateParameters(dataSource.ModelEditor.Parameters);

            ImplementationData.SaveImplementationData();
        }

        /// <summary>
        /// Loads the initial model data to <paramref name="dataSource"/>.
        /// </summary>
        public virtual void LoadData(IImplementationDataSource dataSource)
        {
            // BeginInitialize and EndInitialize bracket the assignments, and the finally block
            // still runs EndInitialize if a setter or lookup throws.
            dataSource.BeginInitialize();
            try
            {
                dataSource.CurrentPartNumber = ImplementationData.ComponentCurrentPart;
                dataSource.TotalPartCount = ImplementationData.ComponentPartCount;
                dataSource.UseIntegratedLibrary = ImplementationData.ModelUseComponentLibrary;
                dataSource.ModelSource = ImplementationData.ModelLocation;
                dataSource.ModelName = ImplementationData.ModelName;
                dataSource.LegacyModelKind = ImplementationData.ModelKind;
                dataSource.LegacyModelSubKind = ImplementationData.ModelSubKind;
                dataSource.Syntax = ImplementationData.Syntax;
                dataSource.ModelCacheLocation = ImplementationData.ModelCacheLocation;
                // The sources list must be filled before AttachedModelSource is resolved, because
                // GetSourceByName searches it. Entries are appended to the list, which is not
                // cleared.
                this.FillAvailableSources(dataSource.Sources);
                dataSource.AttachedModelSource = GetSourceByName(dataSource.Sources, ImplementationData.Source);
            }
            finally
            {
                dataSource.EndInitialize();
            }
        }

        /// <summary>
        /// Adds the four fixed source kinds, each paired with its localized display name, while
        /// change events of the collection are suppressed.
        /// </summary>
        private void FillAvailableSources(ObservableCollectionEx<ModelSourceModel> sources)
        {
            using (sources.DeclareSuppressChangeEventsBlock())
            {
                sources.Add(new ModelSourceModel(ModelSource.Local, Properties.Resources.SourceType_Local));
                sources.Add(new ModelSourceModel(ModelSource.Library, Properties.Resources.SourceType_Library));
                sources.Add(new ModelSourceModel(ModelSource.Server, Properties.Resources.SourceType_Server));
                sources.Add(new ModelSourceModel(ModelSource.Octopart, Properties.Resources.SourceType_Octopart));
            }
        }

        private string GetSourceName(ObservableCollectionEx<ModelSourceModel> sources,  ModelSource source)
        {
            // Maps a source enum value to the Name of the first entry that holds it.
            return sources.FirstOrDefault(x => x.Source == source).Name;
        }

        private ModelSource GetSourceByName(ObservableCollectionEx<ModelSourceModel> sources, string sourceName)
        {
            // Names are compared ignoring case, so a stored name that differs only in case still
            // resolves; the Source of the first match is returned.
            return sources.FirstOrDefault(x => string.Equals(x.Name, sourceName, StringComparison.OrdinalIgnoreCase)).Source;
        }

        /// <summary>
        /// Gets the editor for the model with specified name and type
        /// based on the current editor state.
        /// </summary>
        public ISimImplementationEditor GetModelEditor(IImplementationDataSource dataSource, string modelName, int modelType, string modelText, string syntax, bool resetParameterValues)
        {
            // When an editor already exists, the typed values are first written into its
            // parameters, so the new editor starts from them. Otherwise the parameters come from
            // ImplementationData.GetParametersCopy.
            Dictionary<string, ParameterData> elementParameters;
            if (dataSource.ModelEditor != null)
            {
                this.UpdateParameters(dataSource.ModelEditor, dataSource.Parameters);
                elementParameters = dataSource.ModelEditor.Parameters;
            }
            else
            {
                elementParameters = this.ImplementationData.GetParametersCopy();
            }

            // resetParameterValues is passed straight through to the editor constructor.
            return new SimImplementationEditor(this.ImplementationData, elementParameters, modelName, modelType, modelText, syntax, resetParameterValues);
        }

        /// <summary>
        /// Gets the editor for the default model of
        /// the specified kind based on the current editor state.
        /// </summary>
        public ISimImplementationEditor GetModelEditor(IImplementationDataSource dataSource, String modelKind, String syntax, bool resetParameterValues)
        {
            // This uses the same parameter rule as the overload above, but the editor is built
            // from a model kind instead of from a named model and its text.
            Dictionary<string, ParameterData> elementParameters;
            if (dataSource.ModelEditor != null)
            {
                this.UpdateParameters(dataSource.ModelEditor, dataSource.Parameters);
                elementParameters = dataSource.ModelEditor.Parameters;
            }
            else
            {
                elementParameters = this.ImplementationData.GetParametersCopy();
            }

            return new SimImplementationEditor(this.ImplementationData, elementParameters, modelKind, syntax, resetParameterValues);
        }

        /// <summary>
        /// Gets the model definition location.
        /// </summary>
        public virtual string GetModelFoundInPath(String modelName)
        {
            // An empty string is returned when no model file is loaded.
            if (this.ImplementationData.ModelFile == null)
            {
                return String.Empty;
            }
            return this.ImplementationData.ModelFile.FoundIn;
        }

        /// <summary>
        /// Loads the specified model source to model file dispayed in model editor panel.
        /// </summary>
        public void LoadModelFile(bool useIntegratedLibrary, String libraryIdentifier, String modelName, String modelSource)
        {
            // A reload is forced only when Context has a value that is one of the library
            // contexts; a null or any other context gives false.
            bool forceReload = this.Context.HasValue && this.libraryContext.Contains(this.Context.Value);
            this.ImplementationData.LoadModelFile(useIntegratedLibrary, libraryIdentifier, modelName, modelSource, forceReload);
        }

        /// <summary>
        /// Clears the displayed model file.
        /// </summary>
        public void ClearModelFile()
        {
            this.ImplementationData.ClearModelFile();
        }

        /// <summary>
        /// Gets a value indicating if model file exists.
        /// </summary>
        public virtual bool IsModelFileNotEmpty()
        {
            // The null-conditional access makes this false both when no model file is loaded and
            // when its text is null or empty.
            return !String.IsNullOrEmpty(this.ImplementationData.ModelFile?.ModelFileText);
        }

        /// <summary>
        /// Gets the model file content of the component implementation.
        /// </summary>
        public virtual string GetModelFileContent()
        {
            // Unlike IsModelFileNotEmpty, this reads ModelFile without a null check, so it needs a
            // loaded model file.
            return this.ImplementationData.ModelFile.ModelFileText;
        }

        /// <summary>
        /// Gets the list of model parameters.
        /// </summary>
        public IList<ParameterModel> GetParameters(IImplementationDataSource dataSource)
        {
            // A null data source, or one without an editor, yields an empty list.
            ISimImplementationEditor editor = dataSource?.ModelEditor;
            if (editor == null)
            {
                return new List<ParameterModel>();
            }
            // Element parameters come before model parameters, and each ParameterModel takes its
            // Type from the dictionary it was read from.
            List<ParameterModel> parameters = new List<ParameterModel>();
            foreach(ParameterData parameter in editor.ElementParameters.Values)
            {
                ParameterModel model = new ParameterModel(dataSource);
                // SuppressValidate stays true while the fields are assigned and is reset to false
                // before the model is added to the list.
                model.SuppressValidate = true;
                model.Name = parameter.Name;
                model.Value = parameter.Value;
                model.InitialValue = parameter.InitialValue;
                model.ShowInComponent = parameter.IsComponentParameter;
                model.Type = ParameterModelType.Element;
                model.SuppressValidate = false;
                parameters.Add(model);
            }
            foreach (ParameterData parameter in editor.ModelParameters.Values)
            {
                ParameterModel model = new ParameterModel(dataSource);
                // The same field copy as above is done for model parameters.
                model.SuppressValidate = true;
                model.Name = parameter.Name;
                model.Value = parameter.Value;
                model.InitialValue = parameter.InitialValue;
                model.ShowInComponent = parameter.IsComponentParameter;
                model.Type = ParameterModelType.Model;
                model.SuppressValidate = false;
                parameters.Add(model);
            }
            return parameters;
        }

        /// <summary>
        /// Gets the list of parts for the current symbol.
        /// </summary>
        public IList<PartModel> GetParts(ISimImplementationEditor editor)
        {
            // Part numbers run from 1 to ComponentPartCount inclusive, so a count of zero gives an
            // empty list. GetPins returns no rows when editor is null.
            List<PartModel> parts = new List<PartModel>();
            for (int partNumber = 1; partNumber <= this.ImplementationData.ComponentPartCount; partNumber++)
            {
                PartModel part = new PartModel(partNumber);
                foreach (PinModel pinMapping in this.GetPins(editor, part))
                {
                    part.Pins.Add(pinMapping);
                }
                parts.Add(part);
            }
            return parts;
        }

        /// <summary>
        /// Generates the model text of the current symbol based on the template description.
        /// </summary>
        public string GenerateModelText(IImplementationDataSource dataSource)
        {
            // A null or empty template produces no text at all, not even the header.
            string netlistTemplate = GetNetlistTemplate(dataSource);
            if (String.IsNullOrEmpty(netlistTemplate))
            {
                return string.Empty;
            }

            // The sections are joined in a fixed order: the ground resistor line, the filled
            // template, the extracted model text, then the .param lines.
            string generatedResistors = GenerateResistorToGroundText();
            string generatedText = GenerateTextByTemplate(dataSource,netlistTemplate);
            string totalModelText = GetTotalModelText(dataSource, netlistTemplate);
            string globalParametersText = GetGlobalParametersText();

            string modelText = string.Empty;
            modelText += generatedResistors;
            modelText += generatedText;
            modelText += totalModelText;
            modelText += globalParametersText;

            // The syntax wrapping is applied before the header, so the header lines stay outside
            // the .syntax block.
            AddSyntaxToModelText(ref modelText, dataSource.Syntax);
            AddHeaderToModelText(ref modelText);

            return modelText;
        }

        private string GenerateResistorToGroundText()
        {
            string componentDesignator = ImplementationData.ComponentDesignator;
            // This is a SPICE resistor line between node 0 and node 1 with value 1e12; for
            // example, designator R5 gives "RR_Generated_For_R5 0 1 1e12". Node 1 is the number
            // ReplacePins gives to the first %-placeholder.
            return $"RR_Generated_For_{componentDesignator} 0 1 1e12\r\n";
        }

        private string GenerateTextByTemplate(IImplementationDataSource dataSource, string netlistTemplate)
        {
            // The steps run in a fixed order: GENERATED_MODEL_@DESIGNATOR becomes @MODEL before
            // the dictionary, which holds a MODEL key, is applied, and the pins are numbered last.
            Dictionary<string, string> parameters = GetParametersDictionary(dataSource);

            ReplaceGeneratedModelName(ref netlistTemplate);
            NetlistGeneratorImports.ReplaceTemplateParameters(ref netlistTemplate, parameters);
            ReplacePins(ref netlistTemplate);

            // A trailing line break makes the next section start on its own line.
            netlistTemplate += "\r\n";

            return netlistTemplate;
        }

        private Dictionary<string, string> GetParametersDictionary(IImplementationDataSource dataSource)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            // DESIGNATOR is the SPICE prefix followed by the component designator, so prefix "Q"
            // and designator "Q1" give "QQ1"; with no editor the prefix is empty.
            var prefix = dataSource.ModelEditor?.SpicePrefix ?? string.Empty;
            string generatedModelName = prefix + this.ImplementationData.ComponentDesignator;

            string modelLocation = GetModelSource(dataSource);
            // A cache-library location is blanked, so MODELLOCATION is empty whenever the source
            // is a cache library.
            string calculatedLocation = SimModelCacheImports.IsCacheLibrary(modelLocation) ? string.Empty : modelLocation;

            // The three fixed keys are added first, so a user parameter with exactly the same name
            // is skipped. The default comparer is case-sensitive, so a parameter named "model" is
            // still added.
            parameters.Add("DESIGNATOR", generatedModelName);
            parameters.Add("MODEL", dataSource.ModelName);
            parameters.Add("MODELLOCATION", calculatedLocation);
            foreach (ParameterModel param in dataSource.Parameters)
            {
                if (!parameters.ContainsKey(param.Name))
                {
                    parameters.Add(param.Name, CalculateParamValue(param.Value));
                }
            }
            return parameters;
        }

        /// <summary>
        /// A value that does not start with "=" is returned unchanged; one that does is evaluated
        /// through the component when possible.
        /// </summary>
        private string CalculateParamValue(string paramValue)
        {
            // a resulting value of a param has to be calculated
            if (!paramValue.StartsWith("="))
            {
                return paramValue;
            }

            // Only a SchImplementationData provides a component to evaluate against; any other
            // implementation gets the raw text back.
            var implData = ImplementationData as SchImplementationData;

            // for AD16
            if (implData == null)
            {
                return paramValue;
            }

            // take the component from the implementation data of the currently editing component
            // this is for editing simulation models of existing components
            var component = implData.Component;
            // The evaluation uses a temporary schematic parameter: it is added to the component,
            // given the expression as text, read back as a calculated string and then removed.
            var parameter = component?.AddSchParameter();

            parameter?.SetState_Text(paramValue);

            // now, get the resulting value
            string result = parameter?.GetState_CalculatedValueString();

            component?.Remove_Parameter(parameter);

            // With no component, or when no value comes back, the original text is returned, so
            // "=A*2" stays "=A*2".
            if (result == null)
            {
                result = paramValue;
            }
            return result;
        }

        private void ReplaceGeneratedModelName(ref string netlistTemplate)
        {
            // The match ignores case, so "generated_model_@designator" is replaced as well.
            netlistTemplate = Regex.Replace(netlistTemplate,
                "GENERATED_MODEL_@DESIGNATOR",
                "@MODEL",
                RegexOptions.IgnoreCase);
        }

        private void ReplacePins(ref string netlistTemplate)
        {
            int nodeNumber = 0;
            // Each "%" followed by one digit becomes the next node number in order of appearance,
            // whatever the digit: "%2 %1 %1" becomes "1 2 3", and "%10" becomes "10", because only
            // "%1" is matched.
            netlistTemplate = Regex.Replace(netlistTemplate,
                @"%\d",
                (match) => (++nodeNumber).ToString(),    // From MSDN: This method is identical to Replace(String, MatchEvaluator, Int32, RegexOptions) except that it examines all source string text 
                RegexOptions.IgnoreCase);
        }

        private string GetTotalModelText(IImplementationDataSource dataSource, string netlistTemplate)
        {
            string totalModelText = string.Empty;

            // Model text is included only when the template references @MODEL as a whole word; the
            // \b keeps tags such as @MODELLOCATION from matching.
            if (Regex.Match(netlistTemplate, @"@MODEL\b", RegexOptions.IgnoreCase).Success)
            {
                var modelFileText = ImplementationData.ModelFile?.ModelFileText;
                // A missing model file is treated as empty text.
                if (modelFileText == null) modelFileText = string.Empty;
                // The third argument depends only on whether the SPICE prefix is X, compared
                // ignoring case; a null prefix takes the -1 branch.
                var subcircuitCheck = string.Equals(dataSource.ModelEditor?.SpicePrefix, "X", StringComparison.OrdinalIgnoreCase) ? -2 : -1;
                totalModelText = SimDataEngineImports.ExtractModelWithDependencies(modelFileText,
                    dataSource.ModelName,
                    subcircuitCheck);
                totalModelText += "\r\n";
            }

            return totalModelText;
        }

        private string GetGlobalParametersText()
        {
            // Each global name and value pair becomes one ".param name=value" line, and a null
            // list gives no lines.
            List<Tuple<string, string>> globalParameterList = DocumentViewsImports.GetGlobalParameterList();

            if (globalParameterList == null)
            {
                return string.Empty;
            }

            string globalParameterText = string.Empty;
            foreach (Tuple<string, string> parameter in globalParameterList)
            {
                globalParameterText += $".param {parameter.Item1}={parameter.Item2}\r\n";
            }
            return globalParameterText;
        }

        private void AddSyntaxToModelText(ref string modelText, string syntax)
        {
            // A null or empty syntax leaves the text unwrapped; otherwise the trimmed text is
            // placed between the .syntax and .endsyntax lines.
            if (!string.IsNullOrEmpty(syntax))
            {
                modelText = $".syntax {syntax}\r\n{modelText.Trim()}\r\n.endsyntax";
            }
        }

        private void AddHeaderToModelText(ref string modelText)
        {
            // A "*" line and the options line are placed at the very top of the text.
            modelText = $"*\r\n.options MixedSimGenerated\r\n{modelText}";
        }

        /// <summary>
        /// Gets the model source.
        /// </summary>
        protected virtual string GetModelSource(IImplementationDataSource dataSource)
        {
            // This virtual default returns the data source's own ModelSource; SaveData and
            // GetParametersDictionary both read the location through this method.
            return dataSource.ModelSource;
        }

        /// <summary>
        /// Gets the schematic preview information 
        /// for the specified component and part
        /// </summary>
        /// <param name="part">Part number.</param>
        /// <param name="component">The components.</param>
        /// <returns></returns>
        protected virtual SchSymbolPartPreviewInfo GetCurrentPartInfo(PartModel part, Rt_Schematic.ISch_Component component)
        {
            // Only the part number and the given component are set on the preview info.
            return new SchSymbolPartPreviewInfo
            {
                PartIndex = part.PartNumber,
                Component = component,
            };
        }

        #endregion

        #region Implementation
        /// <summary>
        /// Gets the library path.
        /// </summary>
        /// <returns>Library path.</returns>
        private string GetLibraryPath(string libraryIdentifier)
        {
            // Walks every library known to the integrated library server, skipping PCB kinds and
            // outdated transferred libraries; a composite library adds one entry per sub-library.
            ILibraryDataReader libraryReader = GlobalVars.IntegratedLibraryServer.GetDataReader();
            var libraries = new List<LibraryModel>();
            for(int index = 0; index < libraryReader.Count(); index++)
            {
                var metaData = libraryReader.GetMetadata(index);
                if (IsPCBLibrary(metaData.FilePath()))
                {
                    // We skip PCB libraries because they are not used in ose current workflow
                    // and unloading those results in the warning messeage for the user.
                    continue;
                }

                ILibraryData data = libraryReader.Get(index);
                if (data.Kind() == TLibraryType.eLibraryTypeTransferredOutdated)
                {
                    continue;
                }

                if (data.Kind() == TLibraryType.eLibraryTypeComposit)
                {
                    foreach (ISubLibraryData subLibrary in data.SubLibraryList().GetEnumerable<ISubLibraryData>())
                    {
                        libraries.Add(new LibraryModel(data.Name(), data.FilePath(), data.Kind(), subLibrary.Name()));
                    }
                }
                else
                {
                    libraries.Add(new LibraryModel(data.Name(), data.FilePath(), data.Kind(), null));
                }
            }

            // Returns the path of the first entry whose identifier matches by case-sensitive
            // comparison, or null when none matches.
            return libraries.FirstOrDefault(x => string.Equals(x.LibraryIdentifier, libraryIdentifier))?.Path;
        }
        private bool IsPCBLibrary(string filePath)
        {
            // The kind is upper-cased before the lookup, so "PcbLib" matches; a null kind matches
            // no entry.
            var fileKind = DXP.GlobalVars.Client.GetDocumentKindFromDocumentPath(filePath);
            if (excludedLib.Contains(fileKind?.ToUpper()))
            {
                return true;
            }
            return false;
        }

        private IList<PinModel> GetPins(ISimImplementationEditor editor, PartModel part)
        {
            // Without an editor, no pin rows are built.
            if (editor != null)
            {
                List<string> pinIDs = new List<string>();
                List<KeyValuePair<SchPin, string>> pinNames = new List<KeyValuePair<SchPin, string>>();
                List<PinModel> pinMappings = new List<PinModel>();
                // The model pin names are copied into a new list before conversion, so the
                // editor's list keeps its values; the copy holds positional display names such as
                // "1 (name)".
                List<string> modelPinNames = editor.PinNames.ToList();
                this.ConvertPinNamesToDisplayNames(modelPinNames);
                // Both lists apply the same filter in component pin order, so their indexes stay
                // aligned.
                this.GetPinIDsForPart(part.PartNumber, pinIDs, this.ImplementationData.ExcludedParts);
                this.GetPinNamesForPart(part.PartNumber, pinNames, this.ImplementationData.ExcludedParts);
                // There is one index for each position up to the larger of the schematic and model
                // pin counts; positions without a schematic pin get the empty-pin text and an
                // empty ID.
                int pinsCount = Math.Max(pinIDs.Count, modelPinNames.Count);
                for (int index = 0; index < pinsCount; index++)
                {
                    string schPin = index < pinNames.Count ? pinNames[index].Value : Properties.Resources.Model_EmptySchPin;
                    string schPinId = index < pinIDs.Count ? pinIDs[index] : String.Empty;
                    // One schematic pin may map to several model pins, and each of them gets its
                    // own row; an unmapped pin gets the marker -1 and so gives one row.
                    List<int> modelPinsIDs = editor.PortMapping.GetModelPinIdList(schPinId);
                    if (modelPinsIDs.Count == 0)
                    {
                        modelPinsIDs.Add(-1);
                    }
                    foreach (int modelPinsId in modelPinsIDs)
                    {
                        string firstUnMatchedModelPin = modelPinNames.FirstOrDefault(modelPin => !pinMappings.Exists(x => String.Equals(x.ModelPin, modelPin, StringComparison.OrdinalIgnoreCase)));
                        // The model pin is the mapped name when its index is in range. Otherwise a
                        // row with no schematic pin takes the first model pin not yet used by any
                        // row, compared ignoring case, and every other row gets the not-connected
                        // text. With 2 schematic and 3 model pins, row 3 takes the unused pin.
                        string modelPin = 0 <= modelPinsId && modelPinsId < modelPinNames.Count ? modelPinNames[modelPinsId] : (String.IsNullOrEmpty(schPinId) && !String.IsNullOrEmpty(firstUnMatchedModelPin)) ? firstUnMatchedModelPin : Properties.Resources.Model_PinNotConnected;
                        PinModel pinModel = new PinModel(schPin, modelPin);
                        // The change handler of each row rewrites the port map of the whole part.
                        this.SetPinChangedEvent(pinModel, part, editor);
                        // Both choice lists start with the empty or not-connected entry, so model
                        // choice k+1 is model pin k; TrySmartPortMapping and SetPinOrderForPart
                        // rely on this offset.
                        pinModel.AvailableSchPinNames.Add(Properties.Resources.Model_EmptySchPin);
                        foreach (var sp in pinNames)
                        {
                            pinModel.AvailableSchPinNames.Add(sp.Value);
                        }

                        pinModel.AvailableModelPinNames.Add(Properties.Resources.Model_PinNotConnected);
                        foreach (String mp in modelPinNames)
                        {
                            pinModel.AvailableModelPinNames.Add(mp);
                        }
                        pinMappings.Add(pinModel);
                    }
                }

                // Multiple mappings can give more rows than pinsCount, so not-connected rows are
                // removed first, each time the first one found, until the count fits or none
                // remain.
                while (pinMappings.Count > pinsCount)
                {
                    // Remove duplicated (Not connected) pins
                    var pinToRemove = pinMappings.Find(x => String.Equals(x.ModelPin, Properties.Resources.Model_PinNotConnected, StringComparison.OrdinalIgnoreCase));
                    if (pinToRemove == null)
                    {
                        break;
                    }
                    pinMappings.Remove(pinToRemove);
                }

                // Any excess that is still left is cut from the end; pinsCount 3 with 5 rows and
                // no not-connected rows keeps the first 3.
                if (pinMappings.Count > pinsCount)
                {
                    // Remove redundant pins from the tail of the list since we have  non- trivial way to trim redundant unconnected pins
                    pinMappings.RemoveRange(pinsCount, pinMappings.Count - pinsCount);
                }

                return pinMappings;
            }
            return new List<PinModel>();
        }

        private void GetPinIDsForPart(int partId, List<string> pinIDs, string excludedParts)
        {
            // The output list is cleared first, so it holds only the pins collected in this call.
            pinIDs.Clear();
            List<string> excludedPartList = new List<string>();
            // ExcludedParts is split with ',' as separator and ' ' as the second character set,
            // and the entries are compared with owner part numbers as text.
            StringUtils.ExtractStrings(new char[1]  { ',' }, new char[1] { ' ' }, excludedParts, excludedPartList);
            for (int pinIndex = 0; pinIndex <= ImplementationData.ComponentPinList.Count - 1; pinIndex++)
            {
                SchPin schPin = ImplementationData.ComponentPinList[pinIndex];
                // A pin is kept when it belongs to partId, has owner 0, or belongs to a part
                // listed as excluded; all other pins are skipped.
                if (!(schPin.OwnerPartId == partId || schPin.OwnerPartId == 0))
                {
                    if (excludedPartList.IndexOf(schPin.OwnerPartId.ToString()) < 0)
                    {
                        continue;
                    }
                }
                pinIDs.Add(schPin.Designator);
            }
        }

        private void GetPinNamesForPart(int partId, List<KeyValuePair<SchPin, string>> pinNames, string excludedParts)
        {
            pinNames.Clear();
            List<string> excludedPartList = new List<string>();
            StringUtils.ExtractStrings(new char[1] { ',' }, new char[1] { ' ' }, excludedParts, excludedPartList);
            for (int pinIndex = 0; pinIndex <= ImplementationData.ComponentPinList.Count - 1; pinIndex++)
            {
                SchPin schPin = ImplementationData.ComponentPinList[pinIndex];
                // This uses the same filter as GetPinIDsForPart, which keeps names and IDs
                // index-aligned in GetPins.
                if (!(schPin.OwnerPartId == partId || schPin.OwnerPartId == 0))
                {
                    if (excludedPartList.IndexOf(schPin.OwnerPartId.ToString()) < 0)
                    {
                        continue;
                    }
                }
                // The display text is "designator (name)", so pin 3 named OUT gives "3 (OUT)"; the
                // SchPin is kept as key for GetPinNamesForPart(PartModel).
                pinNames.Add(new KeyValuePair<SchPin, string>(schPin, schPin.Designator + " (" + schPin.Name + ")"));
            }
        }

        private void ConvertPinNamesToDisplayNames(List<string> pinNamesList)
        {
            for (int modelPinIndex = 0; modelPinIndex <= pinNamesList.Count - 1; modelPinIndex++)
            {
                // For example, ["A", "K"] becomes ["1 (A)", "2 (K)"].
                pinNamesList[modelPinIndex] = (modelPinIndex + 1).ToString() + " (" + pinNamesList[modelPinIndex] + ")";
            }
        }

        private void SetPinChangedEvent(PinModel pinModel, PartModel part, ISimImplementationEditor editor)
        {
            // The closure captures part and editor, and when it runs it passes every current row
            // of the part to SetMap.
            pinModel.PinChanged = () =>
            {
                editor.PortMapping.SetMap(part.Pins.ToList());
            };
        }

        /// <summary>
        /// Only parameters already in the editor's dictionary, found by name through GetByName, are
        /// updated; the others are ignored. Value and ShowInComponent are copied.
        /// </summary>
        private void UpdateParameters(ISimImplementationEditor dataSourceModelEditor, IList<ParameterModel> parameters)
        {
            foreach (ParameterModel param in parameters)
            {
                ParameterData updatedParam = ImplementationDataUtils.GetByName(dataSourceModelEditor.Parameters, param.Name);
                if (updatedParam != null)
                {
                    updatedParam.Value = param.Value;
                    updatedParam.IsComponentParameter = param.ShowInComponent;
                }
            }
       }

        public string GetNetlistTemplate(IImplementationDataSource dataSource)
        {
            // A ModelEditor is required here. A Generic kind, or an editor with no model
            // parameters, gets the editor template back unchanged.
            ISimImplementationEditor editor = dataSource.ModelEditor;
            string netlistTemplateText = editor.NetlistTemplate;
            if (String.Equals(dataSource.ModelKind, "Generic", StringComparison.OrdinalIgnoreCase))
            {
                return netlistTemplateText;
            }
            if (!editor.ModelParameters.Any())
            {
                return netlistTemplateText;
            }
            bool hasModelGermaneChanges = false;

            // A change is a parameter whose trimmed value differs from the InitialValue of the
            // model parameter under the same exact key; the first difference ends the scan.
            foreach (ParameterModel parameter in dataSource.Parameters)
            {
                if (editor.ModelParameters.ContainsKey(parameter.Name))
                    if (parameter.Value.Trim() != editor.ModelParameters[parameter.Name].InitialValue)
                    {
                        hasModelGermaneChanges = true;
                        break;
                    }
            }

            string modelTypeName = editor.ModelTypeName;
            string modelReferenceTag = @"@MODEL";
            string generatedModelReferenceTag = "GENERATED_MODEL_" + @"@DESIGNATOR";
            string modelName = modelTypeName + "_" + "DEFAULT_MODEL";
            string modelTextBlockDelimiter = "\r\n";

            // With no change, a named model keeps the template. With no model name, @MODEL is
            // replaced by "<type>_DEFAULT_MODEL" and an empty .MODEL line is appended, so type D
            // gives ".MODEL D_DEFAULT_MODEL D()".
            if (!hasModelGermaneChanges)
            {
                if (!string.IsNullOrEmpty(dataSource.ModelName))
                {
                    return netlistTemplateText;
                }
                netlistTemplateText = netlistTemplateText.Replace(modelReferenceTag, modelName);
                netlistTemplateText += modelTextBlockDelimiter + ".MODEL " + modelName + " " + modelTypeName + "()";
            }
            else
            {
                // With changes, every non-empty model parameter whose trimmed value differs from
                // its DefaultValue (not its InitialValue) is emitted as " NAME=@NAME" in upper
                // case, to be filled later from the parameters dictionary.
                string modelParameterText = string.Empty;
                foreach (ParameterModel parameter in dataSource.Parameters)
                {
                    if (!string.IsNullOrEmpty(parameter.Value) && editor.ModelParameters.ContainsKey(parameter.Name))
                        if (parameter.Value.Trim() != editor.ModelParameters[parameter.Name].DefaultValue)
                        {
                            modelParameterText += " " + parameter.Name.ToUpper() + "=@" + parameter.Name.ToUpper();
                        }
                }
                // When every value equals its default, the template is returned untouched.
                if (string.IsNullOrEmpty(modelParameterText))
                {
                    return netlistTemplateText;
                }
                // LEVEL is placed first, and only for levels above 1.
                if (editor.ModelLevel > 1)
                {
                    modelParameterText = $" LEVEL={editor.ModelLevel}" + modelParameterText;
                }
                // @MODEL becomes the generated tag and a .MODEL line under that tag is appended,
                // such as ".MODEL GENERATED_MODEL_@DESIGNATOR D( IS=@IS )"; GenerateTextByTemplate
                // later turns every such tag back into @MODEL.
                netlistTemplateText = netlistTemplateText.Replace(modelReferenceTag, generatedModelReferenceTag);
                netlistTemplateText += modelTextBlockDelimiter + ".MODEL " + generatedModelReferenceTag + " " + modelTypeName + "(" + modelParameterText + " )";
            }

            return netlistTemplateText;
        }

        public virtual void TrySmartPortMapping(ISimImplementationEditor editor, IList<PartModel> parts, String modelName, String modelText)
        {
            foreach (var part in parts)
            {
                // Parts without rows, an editor with no pin names, or a model choice list holding
                // only the not-connected entry leave the part unchanged.
                PinModel firstPinModel = part.Pins.FirstOrDefault();
                if (firstPinModel == null)
                {
                    continue;
                }
                ObservableCollection<string> modelPinNames = firstPinModel.AvailableModelPinNames;
                List<string> editorPinNames = editor.PinNames;
                if (editorPinNames.Count == 0 || modelPinNames.Count <= 1)
                {
                    continue;
                }

                // The mapping engine receives the plain schematic pin names, while
                // schPinDesignators is the display list whose entry 0 is the empty-pin text.
                List<string> schPinNames = this.GetPinNamesForPart(part);
                List<string> schPinDesignators = part.Pins.FirstOrDefault().AvailableSchPinNames.ToList();
                string firstSchPin = schPinDesignators[0];
                string firstModelPin = modelPinNames[0];

                List<int> modelMap;
                int spiceType;
                // The map from this call is used when spiceType is 100 or more. Otherwise
                // SmartPortMapping replaces the map, which is used only when that call returns 0,
                // and in any other case the part is unchanged.
                SimDataEngineImports.TryMapSymbolWithModelText(modelName, modelText, schPinNames, out modelMap, out spiceType);

                if (spiceType >= 100 || SimDataEngineImports.SmartPortMapping(schPinNames, editorPinNames, editor.SpiceType, out modelMap) == 0)
                {
                    // This set starts with every editor pin index, and each index that the map
                    // assigns is removed from it.
                    SortedSet<int> notMappedModelPins = new SortedSet<int>();
                    for (int i = 0; i < editorPinNames.Count; i++)
                    {
                        notMappedModelPins.Add(i);
                    }
                    // Row i gets schematic choice i+1 and model choice modelMap[i]+1, where the +1
                    // skips the leading entry; an index out of range, such as -1, sets the
                    // not-connected entry.
                    for (int i = 0; i < modelMap.Count; i++)
                    {
                        int modelPinId = modelMap[i];
                        part.Pins[i].SchPin = schPinDesignators[i + 1];
                        if (0 <= modelPinId && modelPinId < editorPinNames.Count)
                        {
                            notMappedModelPins.Remove(modelPinId);
                            part.Pins[i].ModelPin = modelPinNames[modelPinId + 1];
                        }
                        else
                        {
                            part.Pins[i].ModelPin = firstModelPin;
                        }
                    }
                    // Rows after the mapped ones take the leftover model pins in ascending order
                    // with the empty schematic pin. With 3 editor pins, map [1] and 3 rows, row 0
                    // gets index 1, row 1 gets index 0 and row 2 gets index 2.
                    SortedSet<int>.Enumerator notMappedModelPinsEnum = notMappedModelPins.GetEnumerator();
                    for (int i = modelMap.Count; i < part.Pins.Count && notMappedModelPinsEnum.MoveNext(); i++)
                    {
                        int modelPinIdM = notMappedModelPinsEnum.Current;
                        PinModel pinModel = part.Pins[i];
                        pinModel.SchPin = firstSchPin;
                        pinModel.ModelPin = modelPinNames[modelPinIdM + 1];
                    }
                }
            }
        }

        /// <summary>
        /// Sets model pins from a zero-based order list, for min(rows, order length) rows. Entry k
        /// selects choice k+1, and values outside the list fall back to the first choice; order
        /// [1,0] gives row 0 model pin 2 and row 1 model pin 1.
        /// </summary>
        public void SetPinOrderForPart(PartModel part, List<int> pinOrder)
        {
            ObservableCollection<PinModel> pins = part.Pins;
            ObservableCollection<string> modelPinNames = pins.FirstOrDefault()?.AvailableModelPinNames;
            string firstModelPin = modelPinNames?.FirstOrDefault();

            for (int pinIndex = Math.Min(pins.Count, pinOrder.Count), i = 0; i < pinIndex; i++)
            {
                int modelPinIndex = pinOrder[i] + 1;
                if (1 <= modelPinIndex && modelPinIndex < modelPinNames?.Count)
                {
                    pins[i].ModelPin = modelPinNames[modelPinIndex];
                }
                else
                {
                    pins[i].ModelPin = firstModelPin;
                }
            }
        }

        /// <summary>
        /// Returns the plain pin names, without designators, in the same filtered order that is
        /// used for the pin rows.
        /// </summary>
        public List<string> GetPinNamesForPart(PartModel part)
        {
            List<KeyValuePair<SchPin, string>> pinNames = new List<KeyValuePair<SchPin, string>>();
            this.GetPinNamesForPart(part.PartNumber, pinNames, this.ImplementationData.ExcludedParts);
            return pinNames.ConvertAll(x => x.Key.Name);
        }
        #endregion

        #endregion
    }
}
