using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SimModel.Infrastructure;

namespace SimModel.DataModels.ImplementationsData
{
    /// <summary>
    /// The simulation model data of the edited component: what is loaded into the dialog and
    /// saved back. Where it is kept is up to the kind of component.
    /// </summary>
    public abstract class ImplementationData
    {
        private Dictionary<string, ParameterData> parameters = new Dictionary<string, ParameterData>(StringComparer.OrdinalIgnoreCase);
        private string loadedModelFileKey;

        public string ModelKind { get; set; }
        public string ModelSubKind { get; set; }
        public string ModelName { get; set; }
        public string ModelLocation { get; set; }
        public string ModelPrefix { get; set; }
        public string ModelNetlist { get; set; }
        public string ModelMap { get; set; }
        public bool ModelUseComponentLibrary { get; set; }
        public string Syntax { get; set; }
        public string ModelCacheLocation { get; set; }
        public string Source { get; set; }

        public string ComponentDesignator { get; set; }
        public string ComponentDesignItemId { get; set; }
        public int ComponentCurrentPart { get; set; }
        public int ComponentPartCount { get; set; }
        public List<SchPin> ComponentPinList { get; } = new List<SchPin>();

        /// <summary>
        /// The parts left out of the simulation, as a comma-separated list of part numbers.
        /// </summary>
        public string ExcludedParts { get; set; } = string.Empty;

        public ModelFile ModelFile { get; private set; }

        public bool GetIsPartExcluded(int partNumber)
        {
            return GetExcludedPartList().Contains(partNumber.ToString());
        }

        public void SetIsPartExcluded(int partNumber, bool value)
        {
            var excluded = GetExcludedPartList();
            excluded.Remove(partNumber.ToString());
            if (value)
            {
                excluded.Add(partNumber.ToString());
            }
            ExcludedParts = string.Join(",", excluded);
        }

        private List<string> GetExcludedPartList()
        {
            var result = new List<string>();
            StringUtils.ExtractStrings(new[] { ',' }, new[] { ' ' }, ExcludedParts, result);
            return result;
        }

        public void SetParameters(IEnumerable<ParameterData> values)
        {
            parameters = values.ToDictionary(x => x.Name, StringComparer.OrdinalIgnoreCase);
        }

        public Dictionary<string, ParameterData> GetParametersCopy()
        {
            return parameters.Values.ToDictionary(x => x.Name, x => x.Clone(), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Takes over the edited parameters, values and component flags included.
        /// </summary>
        public void UpdateParameters(Dictionary<string, ParameterData> editedParameters)
        {
            SetParameters(editedParameters.Values.Select(x => x.Clone()));
        }

        /// <summary>
        /// Finds the model file and reads it. The same request is answered from the file read
        /// before unless a reload is forced; a model file that is not found leaves an empty one.
        /// </summary>
        public void LoadModelFile(bool useIntegratedLibrary, string libraryIdentifier, string modelName, string modelSource, bool forceReload)
        {
            var key = string.Join("|", useIntegratedLibrary, libraryIdentifier, modelName, modelSource);
            if (!forceReload && ModelFile != null && key == loadedModelFileKey)
            {
                return;
            }

            var path = ExportFunctions.GetModelFileLocation(useIntegratedLibrary, RT_Library.TLibIdentifierKind.eLibIdentifierKind_Any,
                libraryIdentifier, ComponentDesignItemId, modelName, modelSource, ModelCacheLocation, true);
            var text = !string.IsNullOrEmpty(path) && File.Exists(path) ? File.ReadAllText(path) : string.Empty;
            ModelFile = new ModelFile(path, text);
            loadedModelFileKey = key;
        }

        public void ClearModelFile()
        {
            ModelFile = null;
            loadedModelFileKey = null;
        }

        /// <summary>
        /// Writes the model data back to where it was loaded from.
        /// </summary>
        public abstract void SaveImplementationData();
    }
}
