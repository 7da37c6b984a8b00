using Melnotro.VariantManager.Contracts.Repositories;

namespace Melnotro.VariantManager.Contracts.Integration
{
    /// <summary>
    /// Adapter for a single variant cell: variant flags, component parameters and variant
    /// parameters.
    /// </summary>
    public interface IVariantsEntity : IVariantManagerEntity
    {
        string GetVariantName();
        void SetVariantName(string value);
        
        bool GetAllowForFabricationOutputs();
        void SetAllowForFabricationOutputs(bool value);

        /// <summary>
        /// Check this before offering the paste mask setting, since it may be unavailable.
        /// </summary>
        bool IsPasteMaskForVariantsAvailable();
        bool GetAllowForPasteMask();
        void SetAllowForPasteMask(bool value);

        /// <summary>
        /// These availability checks tell whether the adapter describes a variant, a component or
        /// both, and which fields may be shown.
        /// </summary>
        bool GetIsVariantComponentAvailable();
        bool GetIsVariantAvailable();
        bool GetIsComponentAvailable();

        /// <summary>
        /// Получает количество параметров компонента
        /// </summary>
        /// <returns>Количество параметров компонента</returns>
        int GetComponentParametersCount();

        /// <summary>
        /// Получает адаптер параметра компонента
        /// </summary>
        /// <param name="index">Индекс адаптера</param>
        /// <returns>Адаптер параметра</returns>
        IComponentParameter GetComponentParameter(int index);

        /// <summary>
        /// Получает количество параметров варианта
        /// </summary>
        /// <returns>Количество параметров варианта</returns>
        int GetVariantParametersCount();

        /// <summary>
        /// Получает адаптер параметра варианта
        /// </summary>
        /// <param name="index">Индекс адаптера</param>
        /// <returns>Адаптер параметра</returns>
        IVariantParameter GetVariantParameter(int index);

        /// <summary>
        /// Получает название компонента, который связан с данным вариантом
        /// </summary>
        /// <returns>Название компонента</returns>
        string GetComponentName();

        /// <summary>
        /// Добавляет новый адаптер параметра
        /// </summary>
        void AddVariantParameter();

        /// <summary>
        /// Удаляет адаптер параметра
        /// </summary>
        /// <param name="parameter">Адаптер параметра, который будет удаляться</param>
        void DeleteVariantParameter(IVariantParameter parameter);

        // Called by the properties panel's variants data object (part 118).
        bool GetIsInNotFittedState();
        bool GetOverwriteSchematicSymbol();
        void SetOverwriteSchematicSymbol(bool value);
        bool GetOverwritePcbFootprint();
        void SetOverwritePcbFootprint(bool value);
        void DeleteVariantParameters(IVariantParameter[] parameters);
        bool IsNameInUse(string name);
        void ShowQuickReport(object dataSource);
        void ExportSelectedParameters(IComponentParameter[] parameters);
        void UpdateValuesFromLibrary();
    }
}
