namespace Melnotro.VariantManager.Contracts.Integration
{
    /// <summary>
    /// Common adapter for variant and group entities; the counts feed the summary fields of the
    /// window.
    /// </summary>
    public interface IVariantManagerEntity
    {
        ObjectType GetEntityType();
        int GetState_VariantsCount();
        int GetState_ComponentsCount();
        int GetState_VariedComponentsCount();
        int GetState_GroupsCount();
        int GetState_OptionsCount();
        /// <summary>
        /// The number of components that belong to no group.
        /// </summary>
        int GetState_NotInGroupCount();

        /// <summary>
        /// Получает количество параметров проекта
        /// </summary>
        /// <returns>Количество параметров проекта</returns>
        int GetState_ProjectParametersCount();

        /// <summary>
        /// Получает адаптер параметра проекта
        /// </summary>
        /// <param name="index">Индекс адаптера</param>
        /// <returns>Адаптер параметра</returns>
        IProjectParameter GetState_ProjectParameter(int index);

        /// <summary>
        /// Получает установленные значения для данного компонента
        /// </summary>
        void UpdateValues();
    }
}
