using System.IO;
using SelsaRix.Serializer;
using SelsaRix.Serializer.Model;

namespace GalroZo.Source_Code
{
    /// <summary>
    /// How Melnotro names its models on SelsaRix: a document by its document id, a project by its
    /// full path, and a BOM "{file name}-Parts".
    /// </summary>
    class MelnotroSerializerContext : SerializerContext
    {
        public string GetSourceID(string fileName, string fullPath)
        {
            return string.IsNullOrEmpty(fullPath) ? fileName : fullPath;
        }

        /// <summary>
        /// Example: "Board.PrjPcb" gives "Board.PrjPcb-Parts", as Extractor names it.
        /// </summary>
        public override string GetBomPartNumber(ICADEntity root)
        {
            return string.Join("-", Path.GetFileName(root.Name), "Parts");
        }
    }
}
