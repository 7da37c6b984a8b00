/*
 * Contract the model dialog uses to read and write the edited component's model. It covers loading
 * and saving an IImplementationDataSource, selecting a model from a source, and building model
 * editors. It also covers reading parts, pins and part exclusion, and loading, checking and
 * reading a model file. The model file members (load, clear, the non-empty test and the content
 * read) act on one shared file.
 */
using System.Collections.Generic;
using SimModel.Models;
using SimModel.Models.Editors;
using SimModel.Models.Parameters;
using SimModel.Models.Parts;

namespace SimModel.Infrastructure
{
    /// <summary>
    /// Reads and writes the model of the edited component for the dialog.
    /// </summary>
    public interface IRepository
    {
        string GetDialogCaption();
        ModelSelectionResult TrySelectModel(ModelSource source);
        void CleanUp();
        SchSymbolPartPreviewInfo GetCurrentPartInfo(PartModel part);
        bool IsPartExcluded(PartModel part);
        void ExcludePart(PartModel part, bool value);
        void SaveData(IImplementationDataSource dataSource, bool ignoreEmptyLocation, bool ignoreCacheLocation);
        void LoadData(IImplementationDataSource dataSource);
        /// <summary>
        /// The two GetModelEditor overloads take the same arguments as the two
        /// SimImplementationEditor constructors: one works from a model name, type and text, the
        /// other from a model kind.
        /// </summary>
        ISimImplementationEditor GetModelEditor(IImplementationDataSource dataSource, string modelName, int modelType, string modelText, string syntax, bool resetParameterValues);
        ISimImplementationEditor GetModelEditor(IImplementationDataSource dataSource, string modelKind, string syntax, bool resetParameterValues);
        string GetModelFoundInPath(string modelName);
        void LoadModelFile(bool useIntegratedLibrary, string libraryIdentifier, string modelName, string modelSource);
        void ClearModelFile();
        bool IsModelFileNotEmpty();
        string GetModelFileContent();
        IList<ParameterModel> GetParameters(IImplementationDataSource dataSource);
        IList<PartModel> GetParts(ISimImplementationEditor editor);
        string GenerateModelText(IImplementationDataSource dataSource);
        /// <summary>
        /// Takes the editor, the parts, and a model name and text, so a port mapping can be tried
        /// for every part in a single call.
        /// </summary>
        void TrySmartPortMapping(ISimImplementationEditor editor, IList<PartModel> parts, string modelName, string modelText);
        void SetPinOrderForPart(PartModel part, List<int> pinOrder);
        List<string> GetPinNamesForPart(PartModel part);
    }
}
