/*
 * Carries the outcome of choosing a footprint: a success flag plus the footprint name, library
 * identifier and library file path.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Models
{
    public struct FootprintSelectionResult
    {
        public bool IsSuccess { get; set; }
        public string FootprintName { get; set; }
        public string LibraryIdentifier { get; set; }
        public string LibraryFilePath { get; set; }

        /// <summary>
        /// Shared failure value; its string fields are left null.
        /// </summary>
        public static FootprintSelectionResult Fail { get; } = new FootprintSelectionResult { IsSuccess = false };
    }
}
