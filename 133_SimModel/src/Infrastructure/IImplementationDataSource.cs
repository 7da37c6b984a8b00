/*
 * The dialog-side model state that a repository fills when loading and reads when saving. It
 * covers the part position and count, the model identity and source, the legacy kind fields,
 * syntax, cache location, the source and parameter collections, and the current model editor.
 * BeginInitialize and EndInitialize form a pair of calls, and ValidateModel checks the model.
 */
using Melnotro.Controls.Wpf;
using SimModel.Models;
using SimModel.Models.Editors;
using SimModel.Models.Parameters;

namespace SimModel.Infrastructure
{
    /// <summary>
    /// The edited model state that a repository loads and saves.
    /// </summary>
    public interface IImplementationDataSource
    {
        int CurrentPartNumber { get; set; }
        int TotalPartCount { get; set; }
        bool UseIntegratedLibrary { get; set; }
        string ModelSource { get; set; }
        string ModelName { get; set; }
        /// <summary>
        /// ModelKind is read-only here, while the legacy kind and sub-kind can be set.
        /// </summary>
        string ModelKind { get; }
        string LegacyModelKind { get; set; }
        string LegacyModelSubKind { get; set; }
        string Syntax { get; set; }
        string ModelCacheLocation { get; set; }
        ModelSource AttachedModelSource { get; set; }
        ObservableCollectionEx<ModelSourceModel> Sources { get; }
        ObservableCollectionEx<ParameterModel> Parameters { get; }
        ISimImplementationEditor ModelEditor { get; }
        void ValidateModel();
        void BeginInitialize();
        void EndInitialize();
    }
}
