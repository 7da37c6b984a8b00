/*
 * Static access point that creates a single PrimitivesDefaultsViewModel on its first read and
 * returns that same instance on every later read.
 */
namespace Melnotro.Designer.SystemDesign.UI.ViewModels
{
    using Melnotro.Designer.SystemDesign.UI.ViewModels.PrimitiveDefaults;

    public static class ViewModelLocator
    {
        #region PrimitivesDefaults

        private static PrimitivesDefaultsViewModel primitiveDefaultsViewModel;

        public static PrimitivesDefaultsViewModel PrimitivesDefaultsViewModel => primitiveDefaultsViewModel ?? (primitiveDefaultsViewModel = new PrimitivesDefaultsViewModel());

        #endregion



    }
}
