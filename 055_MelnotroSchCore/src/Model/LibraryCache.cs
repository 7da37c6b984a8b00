using System;
using System.IO;
using Melnotro.Sch.Core.Design;
using Project = Melnotro.Sch.Data.Project.Project;

namespace Melnotro.Sch.Core.Model
{
    /// <summary>
    /// The project's cache of library components that variations replicate: components come from
    /// the project's variant library, loaded again when it has changed.
    /// </summary>
    public class LibraryCache : IDisposable
    {
        private readonly string variantLibraryPath;
        private VariantLibraryCache variantLibraryCache;

        public LibraryCache(string projectPath)
        {
            variantLibraryPath = projectPath + "Variants";
            variantLibraryCache = new VariantLibraryCache(projectPath);
        }

        public VariantLibraryCache VariantLibraryCache => variantLibraryCache;

        public bool TryGetComponent(Project.AlternateLibraryLink link, out PartDefinition partDefinition)
        {
            partDefinition = null;
            if (variantLibraryCache == null)
            {
                return false;
            }

            variantLibraryCache.LoadVariantLibraryIfRequired();
            return variantLibraryCache.GetComponentFromVariantLibrary(link, out partDefinition);
        }

        /// <summary>
        /// The file a component of the named library was copied from: the library file itself
        /// where it exists, else the variant library. A vault library has no file.
        /// </summary>
        public bool GetCorrectLibraryFilePath(string sourceLibraryName, string vaultGuid, out string libraryPath)
        {
            libraryPath = null;
            if (!string.IsNullOrEmpty(vaultGuid))
            {
                return false;
            }

            if (!string.IsNullOrEmpty(sourceLibraryName) && File.Exists(sourceLibraryName))
            {
                libraryPath = sourceLibraryName;
            }
            else if (File.Exists(variantLibraryPath))
            {
                libraryPath = variantLibraryPath;
            }

            return libraryPath != null;
        }

        public void Dispose()
        {
            variantLibraryCache = null;
        }
    }
}
