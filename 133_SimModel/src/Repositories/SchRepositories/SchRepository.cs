using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using RT_IntegratedLibrary;
using SimModel.DataModels.ImplementationsData.SchImplementationsData;
using SimModel.Infrastructure;
using SimModel.Models;
using SimModel.Models.Parts;

namespace SimModel.Repositories.SchRepositories
{
    /// <summary>
    /// The model data of a component placed on a schematic sheet.
    /// </summary>
    public class SchRepository : BaseRepository
    {
        private readonly Rt_Schematic.ISch_Component component;

        public SchRepository(Rt_Schematic.ISch_Component component, Rt_Schematic.ISch_Implementation implementation)
            : base(new SchImplementationData(component, implementation), TModelEditContext.eModelEditContext_Schematic)
        {
            this.component = component;
        }

        public override SchSymbolPartPreviewInfo GetCurrentPartInfo(PartModel part)
        {
            return part == null ? null : GetCurrentPartInfo(part, component);
        }

        /// <summary>
        /// Looks for the model file of that name where the component's models are found, and
        /// orders the model pins after the symbol pins given. Nothing found is an empty result.
        /// </summary>
        public Task<ModelSearchResult> TryFindModelAsync(string searchName, List<string> orderedPins, CancellationToken cancellationToken, ModelSource source)
        {
            return Task.Run(() =>
            {
                var path = ExportFunctions.GetModelFileLocation(ImplementationData.ModelUseComponentLibrary, RT_Library.TLibIdentifierKind.eLibIdentifierKind_Any,
                    string.Empty, ImplementationData.ComponentDesignItemId, searchName, searchName, string.Empty, true);
                cancellationToken.ThrowIfCancellationRequested();
                if (string.IsNullOrEmpty(path) || !File.Exists(path))
                {
                    return ModelSearchResult.EmptyResult;
                }

                SimDataEngineImports.TryMapSymbolWithModelText(searchName, File.ReadAllText(path), orderedPins, out var pinOrder, out _);
                return new ModelSearchResult
                {
                    Success = true,
                    PinOrder = pinOrder,
                    ModelSelectionResult = new ModelSelectionResult { Success = true, ModelName = searchName, ModelPath = path }
                };
            }, cancellationToken);
        }
    }
}
