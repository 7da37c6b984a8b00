/*
 * Plain data holders with settable properties: footprint file details, and an associated part's
 * name paired with its wrapper.
 */
using InteractiveProperties.Providers.Harness.DataModel.Wrappers;

namespace InteractiveProperties.Providers.Harness.Views.ViewModels
{
    namespace Utils
    {
        /// <summary>
        /// FilePath, Pattern and IsManaged are set independently; nothing here checks them.
        /// </summary>
        public class FootprintInfo
        {
            public string FilePath { get; set; }
            public string Pattern { get; set; }
            public bool IsManaged { get; set; }
        }
    }

    /// <summary>
    /// Pairs a display name with the SchHarnessAssociatedPartWrapper it refers to.
    /// </summary>
    public class AssociatedPartsSelectorItem
    {
        public string AssociatedPartName { get; set; }
        public SchHarnessAssociatedPartWrapper AssociatedPartWrapper { get; set; }
    }
}
