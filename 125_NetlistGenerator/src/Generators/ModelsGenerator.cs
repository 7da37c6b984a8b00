/*
 * Builds the netlist section that holds the models and subcircuits the document's simulated
 * components need. Generate first passes every component through CollectModels. For each SIM
 * implementation, CollectModels resolves the model file and then either extracts the model text
 * with its dependencies or, for locations in the simulation cache, records a path grouped by
 * syntax. Extracted text is filtered and de-duplicated, then written under one header together
 * with any text from the code models generator. The cached groups follow under a second header.
 * Components whose model file cannot be located are collected in a list that the constructor's out
 * parameter hands back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DXP;
using EDP;
using NetlistGenerator.Helpers;
using SCH;
using Utils = NetlistGenerator.Helpers.Utils;

namespace NetlistGenerator.Generators
{
    public class ModelsGenerator : GeneratorBase
    {
        private readonly IDocument document;
        private readonly ICodeModelsGenerator codeModelsGenerator;
        /// <summary>
        /// Models supplied in advance. CollectModels copies them, so they come before the component
        /// models and this list itself is not changed.
        /// </summary>
        private readonly List<Model> generatedModels;
        /// <summary>
        /// Only components in this list are searched for models. Any other component is skipped and
        /// is not reported as unfound.
        /// </summary>
        private readonly List<IComponent> componentWithModels;
        /// <summary>
        /// Shared with the caller through the constructor's out parameter. It stays empty until
        /// Generate runs and is appended to on each run without being cleared.
        /// </summary>
        private readonly List<IComponent> componentsWithUnfoundModels;

        /// <summary>
        /// The out list is created here, so the caller holds the same instance that CollectModels
        /// later fills.
        /// </summary>
        public ModelsGenerator(IDocument document, ICodeModelsGenerator codeModelsGenerator,
            List<Model> generatedModels, List<IComponent> componentWithModels,
            out List<IComponent> componentsWithUnfoundModels)
        {
            this.document = document;
            this.codeModelsGenerator = codeModelsGenerator;
            this.generatedModels = generatedModels;
            this.componentWithModels = componentWithModels;
            this.componentsWithUnfoundModels = componentsWithUnfoundModels = new List<IComponent>();
        }

        protected override void Generate()
        {
            List<Model> componentModels;
            Dictionary<string, List<string>> cachedModels;
            CollectModels(out componentModels, out cachedModels);

            // Entries with empty text are dropped, and models equal in both syntax and text are
            // kept once, so a model pulled in by several components is written a single time.
            componentModels = componentModels.Where(x => !string.IsNullOrEmpty(x.Text)).Distinct(new ModelComparer()).ToList();
            // This is null when there is no code models generator or it returns null. Trimming
            // makes whitespace-only text count as empty.
            var codeModelsText = codeModelsGenerator?.GetModelsText()?.Trim();
            var generateCode = componentModels.Count > 0 || !string.IsNullOrEmpty(codeModelsText);

            if (generateCode)
            {
                GenerateHeader();
                GenerateModels(componentModels);
                GenerateCodeModels(codeModelsText);
            }

            if (cachedModels.Count > 0)
            {
                // The cache section is written whether or not the first section was; the empty
                // line only separates the two when both are present.
                if (generateCode)
                {
                    AddEmptyLine();
                }

                GenerateCacheHeader();
                GenerateCachedModels(cachedModels);
            }
        }

        private void GenerateHeader()
        {
            AddTextBlock("*Models and Subcircuits:");
        }

        private void GenerateCacheHeader()
        {
            AddTextBlock("*Cached Models and Subcircuits:");
        }

        private void GenerateModels(List<Model> models)
        {
            // The flag puts an empty line between consecutive models but none before the first.
            var generatedModel = false;

            foreach (var model in models)
            {
                if (generatedModel)
                {
                    AddEmptyLine();
                }

                GenerateSingleModel(model.Text, model.Syntax);

                generatedModel = true;
            }
        }

        /// <summary>
        /// With a non-empty syntax the text is bracketed by a .SYNTAX line with the upper-cased
        /// name and an .ENDSYNTAX line; with an empty syntax it is written bare. For example,
        /// syntax "pspice" opens the block with ".SYNTAX PSPICE".
        /// </summary>
        private void GenerateSingleModel(string text, string syntax)
        {
            if (!string.IsNullOrEmpty(syntax))
            {
                AddTextBlock(".SYNTAX " + syntax.ToUpper());
            }

            AddSpiceLine(text, "+");

            if (!string.IsNullOrEmpty(syntax))
            {
                AddTextBlock(".ENDSYNTAX");
            }
        }

        private void GenerateCodeModels(string codeModels)
        {
            if (string.IsNullOrEmpty(codeModels))
            {
                return;
            }

            // The empty line is added even when no component models were written, in which case it
            // follows the header directly.
            AddEmptyLine();
            AddTextBlock(codeModels);
        }

        /// <summary>
        /// Each dictionary entry is one syntax group. All cached paths sharing that syntax are
        /// resolved together by Imports.GetCachedModels and written as one block under that syntax.
        /// </summary>
        private void GenerateCachedModels(Dictionary<string, List<string>> cachedModels)
        {
            var generatedModel = false;

            foreach (var model in cachedModels)
            {
                var text = Imports.GetCachedModels(document, model.Value);

                if (string.IsNullOrEmpty(text))
                {
                    // An empty result skips this syntax group; any syntax groups after it are
                    // still written.
                    continue;
                }

                if (generatedModel)
                {
                    AddEmptyLine();
                }

                var syntax = model.Key;
                GenerateSingleModel(text, syntax);

                generatedModel = true;
            }
        }

        private void CollectModels(out List<Model> componentModels, out Dictionary<string, List<string>> cachedModels)
        {
            // ToList copies the models supplied in advance, so adding component models never
            // changes the caller's list.
            componentModels = generatedModels.ToList();
            cachedModels = new Dictionary<string, List<string>>();

            var count = document.DM_ComponentCount();
            for (var i = 0; i < count; i++)
            {
                var component = document.DM_Components(i);
                bool modelNotFound;
                GetModelsForComponent(component, ref componentModels, ref cachedModels, out modelNotFound);

                if (modelNotFound)
                {
                    componentsWithUnfoundModels.Add(component);
                }
            }
        }

        /// <summary>
        /// Sets modelNotFound only when a listed component has a SIM implementation but no model
        /// location resolves. Components that are not listed, or that have no SIM implementation,
        /// return with it false.
        /// </summary>
        private void GetModelsForComponent(IComponent component, ref List<Model> componentModels,
            ref Dictionary<string, List<string>> cachedModels, out bool modelNotFound)
        {
            modelNotFound = false;

            if (!componentWithModels.Contains(component))
            {
                return;
            }

            var implementation = component.DM_CurrentImplementation("SIM");
            if (implementation == null)
            {
                return;
            }

            var modelSyntax = GetModelSyntax(implementation);
            var modelName = implementation.DM_ModelName();
            var isCachedModel = false;
            var modelLocation = GetModelFileLocation(implementation, modelName, out isCachedModel);

            if (string.IsNullOrEmpty(modelLocation))
            {
                modelNotFound = true;

                return;
            }

            // Cached models are not read here. Only their path is recorded, to be resolved per
            // syntax group in GenerateCachedModels.
            if (isCachedModel)
            {
                AddCachedModel(ref cachedModels, modelLocation, modelName, modelSyntax);

                return;
            }

            List<string> subcircuits, models, netRefs, pinRefs;
            // The model file's text is parsed for the named model plus the subcircuits, models,
            // net references and pin references it depends on.
            Imports.ExtractModelWithDependencies(Imports.GetFileText(modelLocation), modelName, out subcircuits, out models, out netRefs, out pinRefs);

            AddModelsToList(ref componentModels, subcircuits, modelSyntax);
            AddModelsToList(ref componentModels, models, modelSyntax);
            // Net and pin references get an empty syntax, so they are written without a .SYNTAX
            // wrapper even when the component declares a syntax.
            AddModelsToList(ref componentModels, netRefs, string.Empty);
            AddModelsToList(ref componentModels, pinRefs, string.Empty);
        }

        /// <summary>
        /// Groups paths by syntax and creates a group on first use. An empty syntax is a valid key,
        /// and its group is written unwrapped. Location "document_sim_cache" with model "M1" gives
        /// the path "document_sim_cache\M1".
        /// </summary>
        private void AddCachedModel(ref Dictionary<string, List<string>> cachedModels, string cacheLocation, string modelName, string syntax)
        {
            List<string> modelsList;
            if (!cachedModels.TryGetValue(syntax, out modelsList))
            {
                modelsList = new List<string>();
                cachedModels.Add(syntax, modelsList);
            }

            var path = cacheLocation + "\\" + modelName;
            modelsList.Add(path);
        }

        /// <summary>
        /// Empty strings are skipped. Each remaining string has its quoted {MODEL_PATH} reference
        /// expanded, is trimmed, and becomes a Model carrying the given syntax.
        /// </summary>
        private void AddModelsToList(ref List<Model> modelList, List<string> strings, string syntax)
        {
            foreach (var stringItem in strings)
            {
                if (string.IsNullOrEmpty(stringItem))
                {
                    continue;
                }

                var item = stringItem;

                ReplaceModelPath(ref item);

                item = item.Trim();

                modelList.Add(new Model {Syntax = syntax, Text = item});
            }
        }

        private string GetModelSyntax(IComponentImplementation implementation)
        {
            return GetImplementationParamByName(implementation, "Syntax");
        }

        private string GetCacheLocation(IComponentImplementation implementation)
        {
            return GetImplementationParamByName(implementation, "SimulationCacheLocation");
        }

        /// <summary>
        /// Matches parameter names without regard to case and returns the first match. A missing
        /// parameter and a null value both yield an empty string.
        /// </summary>
        private string GetImplementationParamByName(IComponentImplementation implementation, string paramName)
        {
            var count = implementation.DM_ParameterCount();
            for (var i = 0; i < count; i++)
            {
                var parameter = implementation.DM_Parameters(i);

                if (string.Equals(parameter.DM_Name(), paramName, StringComparison.OrdinalIgnoreCase))
                {
                    return parameter.DM_Value() ?? string.Empty;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Locations are tried in order. A first datafile location inside the simulation cache wins
        /// outright. Otherwise, when the implementation uses the component library, a path from a
        /// .SimModel document is tried. If that path is empty or absent from the virtual file
        /// system, Imports.GetModelFileLocation searches using the library identifiers, datafile
        /// location and cache location. isCachedModel is then taken from whichever location was
        /// chosen.
        /// </summary>
        private string GetModelFileLocation(IComponentImplementation implementation, string modelName, out bool isCachedModel)
        {
            // With no datafiles the location is empty, which IsCacheLibrary reports as not cached.
            var modelDataLocation = implementation.DM_DatafileCount() == 0 ? string.Empty : implementation.DM_DatafileLocation(0);

            if (IsCacheLibrary(modelDataLocation))
            {
                isCachedModel = true;

                return modelDataLocation;
            }

            var cacheLocation = GetCacheLocation(implementation);

            var useComponentLibrary = implementation.DM_UseComponentLibrary();
            var libIdKind = TLibIdentifierKind.eLibIdentifierKind_Any;
            var libIdentifier = string.Empty;
            var partId = string.Empty;

            var modelLocation = string.Empty;

            if (useComponentLibrary)
            {
                // Part properties supply the identifier kind, library and design item. Without
                // them, the part's source library name and library reference are used with the
                // name-with-type kind. These values only feed the fallback search below.
                var partProperties = implementation.DM_Part() as IPartProperties;
                if (partProperties != null)
                {
                    libIdKind = partProperties.DM_LibIdentifierKind();
                    libIdentifier = partProperties.DM_LibraryIdentifier();
                    partId = partProperties.DM_DesignItemID();
                }
                else
                {
                    libIdKind = TLibIdentifierKind.eLibIdentifierKind_NameWithType;
                    libIdentifier = implementation.DM_Part()?.DM_SourceLibraryName();
                    partId = implementation.DM_Part()?.DM_LibraryReference();
                }

                var fromFile = string.Empty;
                var modelFullPath = implementation.DM_DatafileFullPath(0, modelName, "MDL", ref fromFile);

                var simModelImplementation = GetSimModelImplementationByPath(modelFullPath);
                var modelFilePath = simModelImplementation?.GetSimModelFile()?.GetModelFilename();

                // The model filename is appended to the directory of the .SimModel path:
                // "C:\Lib\Part.SimModel" with "part.mdl" gives "C:\Lib\part.mdl".
                if (!string.IsNullOrEmpty(modelFilePath))
                {
                    modelLocation = AddSlash(Path.GetDirectoryName(modelFullPath)) + modelFilePath;
                }
            }

            // This check is reached with an empty location when the component library is not used
            // or no .SimModel filename was found.
            if (!Imports.VfsFileExists(modelLocation))
            {
                modelLocation = Imports.GetModelFileLocation(useComponentLibrary, libIdKind, libIdentifier, partId, modelName, modelDataLocation, cacheLocation, true);
            }

            // Checked again because the fallback search may itself return a cache location.
            isCachedModel = IsCacheLibrary(modelLocation);

            return modelLocation;
        }

        /// <summary>
        /// A null path counts as not cached.
        /// </summary>
        private bool IsCacheLibrary(string path)
        {
            return path?.StartsWith("document_sim_cache") ?? false;
        }

        /// <summary>
        /// Only paths with a .SimModel extension, compared without regard to case, are looked up;
        /// any other path, including null, returns null. If the support server does not know the
        /// document yet, the client is asked to open it and the lookup is repeated once.
        /// </summary>
        private ISimModelImplementationDocument GetSimModelImplementationByPath(string path)
        {
            if (!string.Equals(Path.GetExtension(path), ".SimModel", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            var simSupportServer = Utils.GetSimSupportServer();
            var simModel = simSupportServer?.GetSimModelImplementationDocumentByPath(path);

            if (simModel == null)
            {
                var documentKind = GlobalVars.Client.GetDocumentKindFromDocumentPath(path);
                GlobalVars.Client.OpenDocument(documentKind, path);

                simModel = simSupportServer?.GetSimModelImplementationDocumentByPath(path);
            }

            return simModel;
        }

        private void ReplaceModelPath(ref string netlistTemplate)
        {
            // Group 1 is the text inside double quotes that starts with {MODEL_PATH}, with the
            // placeholder matched without regard to case. Group 2 is what follows the placeholder,
            // the relative model path.
            var scriptPathRegex = new Regex(@"(?:\"")({MODEL_PATH}(.*?))(?:\"")", RegexOptions.IgnoreCase);
            var match = scriptPathRegex.Match(netlistTemplate);

            if (!match.Success)
            {
                return;
            }

            var modelPath = (Utils.GetSimSupportServer() as ISimSupportPreferences)?.GetModelPath() ?? string.Empty;

            // A relative preference path is taken as relative to the client's library special
            // folder.
            if (!Path.IsPathRooted(modelPath))
            {
                modelPath = GlobalVars.Client.GetClientAPI().SpecialFolder_MelnotroLibrary() + modelPath;
            }

            var relativeModelPath = match.Groups[2].Value;
            var absoluteModelPath = AddSlash(modelPath) + relativeModelPath;
            var absoluteExtensionModelPath = AddSlash(GetExtensionLibraryPath()) + relativeModelPath;
            // A copy under the extension library is used when that file exists; otherwise the
            // model path folder is used.
            var finalModelPath = File.Exists(absoluteExtensionModelPath) ? absoluteExtensionModelPath : absoluteModelPath;

            // Only the first match drives the rewrite, but every occurrence of its exact quoted
            // text is replaced. The quotes stay because group 1 excludes them, and "$" is doubled
            // so the path is not read as a substitution token. For example,
            // "{MODEL_PATH}bjt\q.lib" with model path "D:\Models" becomes "D:\Models\bjt\q.lib".
            netlistTemplate = Regex.Replace(netlistTemplate, Regex.Escape(match.Groups[1].Value), finalModelPath.Replace("$", "$$"), RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// The path is the extensions special folder, then the extension name from the product
        /// info's Features section, then \Library\Sim.
        /// </summary>
        private string GetExtensionLibraryPath()
        {
            string extensionLibraryFolderName;
            GlobalVars.Client.ProductInfo().TryGetValue("Features", "MixedSimExtensionName", out extensionLibraryFolderName);
            var extensionLibraryPath = $@"{GlobalVars.Client.GetClientAPI().SpecialFolder_MelnotroExtensions()}{extensionLibraryFolderName}\Library\Sim";

            return extensionLibraryPath;
        }

        /// <summary>
        /// Appends the platform directory separator only when the path does not already end with
        /// it.
        /// </summary>
        private string AddSlash(string path)
        {
            var sep = Path.DirectorySeparatorChar.ToString();

            if (path.EndsWith(sep))
            {
                return path;
            }

            return path + sep;
        }

        /// <summary>
        /// One model or subcircuit text block with the syntax it is written under; an empty syntax
        /// means no .SYNTAX wrapper.
        /// </summary>
        public class Model
        {
            public string Syntax { get; set; }
            public string Text { get; set; }
        }

        /// <summary>
        /// Models are equal when both syntax and text match. The hash uses the syntax when present,
        /// otherwise the text, so equal models always hash alike.
        /// </summary>
        private class ModelComparer : IEqualityComparer<Model>
        {
            public bool Equals(Model x, Model y)
            {
                return string.Equals(x?.Syntax, y?.Syntax) && string.Equals(x?.Text, y?.Text);
            }

            public int GetHashCode(Model obj)
            {
                return obj.Syntax?.GetHashCode() ?? obj.Text?.GetHashCode() ?? 0;
            }
        }
    }
}
