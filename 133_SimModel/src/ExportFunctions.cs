using System.IO;
using RT_Library;

namespace SimModel
{
    /// <summary>
    /// Static entry points that other simulation parts call by name.
    /// </summary>
    public static class ExportFunctions
    {
        private static readonly string[] ModelFileExtensions = { ".mdl", ".ckt" };

        /// <summary>
        /// The path of the model file: the given location when it exists, else the file of that
        /// name (or the model's name) beside the component's library, else the cached copy, else
        /// an empty string.
        /// </summary>
        public static string GetModelFileLocation(
            bool useComponentLibrary,
            TLibIdentifierKind libIdentifierKind,
            string libraryIdentifier,
            string designItemID,
            string modelName,
            string modelLocation,
            string cachedLocation,
            bool useIntAndDbLibrary)
        {
            if (!string.IsNullOrEmpty(modelLocation) && File.Exists(modelLocation))
            {
                return Path.GetFullPath(modelLocation);
            }

            if (useComponentLibrary && useIntAndDbLibrary)
            {
                string libraryPath = null;
                EDP.Utils.GetLibraryInterface()?.FindLibraryInformation(libIdentifierKind, libraryIdentifier ?? string.Empty, designItemID ?? string.Empty, out libraryPath, out _);
                var libraryFolder = string.IsNullOrEmpty(libraryPath) ? null : Path.GetDirectoryName(libraryPath);
                if (!string.IsNullOrEmpty(libraryFolder))
                {
                    if (!string.IsNullOrEmpty(modelLocation))
                    {
                        var besideLibrary = Path.Combine(libraryFolder, Path.GetFileName(modelLocation));
                        if (File.Exists(besideLibrary))
                        {
                            return besideLibrary;
                        }
                    }
                    foreach (var extension in ModelFileExtensions)
                    {
                        var byModelName = Path.Combine(libraryFolder, (modelName ?? string.Empty) + extension);
                        if (File.Exists(byModelName))
                        {
                            return byModelName;
                        }
                    }
                }
            }

            return string.IsNullOrEmpty(cachedLocation) ? string.Empty : cachedLocation;
        }
    }
}
