using System.Collections.Generic;
using System.Threading.Tasks;
using Melnotro.VariantManager.Contracts.Arguments;
using Melnotro.VariantManager.Contracts.DataModel;
using Melnotro.VariantManager.Contracts.DataModel.Enums;
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using Melnotro.VariantManager.Contracts.DataModel.Primitives.Loading;
using Melnotro.VariantManager.Contracts.DataModel.Primitives.Reporting;

namespace Melnotro.VariantManager.Contracts.Repositories
{
    /// <summary>
    /// Общий интерфейс работы с данными
    /// </summary>
    public interface IVariantManagerRepository
    {
        // Инициализация исходным проектом
        void Initialize(object sourceProject);

        // Предоставялет доступ к вариантам сборки - альтернативной и необработанной
        IVariantPart AlternateVariantPart { get; }
        
        
        // Загрузка данных о вариантах сборки из проекта
        Task LoadData(IVariantManagerDocument document);
        
        // Получение списка типов групп
        Task<IReadOnlyCollection<IGroupType>> GetGroupTypes(IVariantManagerDocument document);

        
        // Получение списка групп вариантов
        IReadOnlyCollection<IGroup> GetGroups(IVariantManagerDocument document);

        // Получение списка вариантов сборки
        IReadOnlyCollection<IVariant> GetVariants(IVariantManagerDocument document);

        /// <summary>
        /// Получение списка компонентов с параметрами
        /// </summary>
        /// <returns></returns>
        Task<IReadOnlyCollection<IVariantComponent>> GetComponents(IVariantManagerDocument document);

        /// <summary>
        /// Returns false when the rename is not applied.
        /// </summary>
        bool RenameGroup(IVariantManagerDocument document, IGroup group, string newName);

        // Удаление группы
        bool DeleteGroup(IVariantManagerDocument document, IGroup group);

        // Создание новой группы
        IGroup AddGroup(IVariantManagerDocument document, IGroup group);

        /// <summary>
        /// Returns false when the option could not be renamed within the group.
        /// </summary>
        bool RenameOption(IGroup group, IOption option, string newName);

        /// <summary>
        /// The Get...ByName lookups may return null when no item with that name exists.
        /// </summary>
        IGroup GetGroupByName(IVariantManagerDocument document, string value);

        IOption AddOption(IGroup groupModel, string name, GroupVariationKind variationKind);
        IOption GetOptionByName(IGroup group, string value);
        bool DeleteOption(IGroup groupModel, IOption option);
        /// <summary>
        /// Predefined options and parts are the fixed choices offered alongside user-defined ones.
        /// </summary>
        IReadOnlyCollection<IOption> GetPredefinedOptions();
        IReadOnlyCollection<IVariantPart> GetPartsOptions();
        /// <summary>
        /// Records the part a group component takes under an option; GetOptionVariantForComponent
        /// reads it back.
        /// </summary>
        void SetOptionVariantForComponent(IGroupComponent component, IOption option, IVariantPart part);
        IVariantPart GetOptionVariantForComponent(IGroupComponent component, IOption option);
        void NavigateToComponent(IComponent component);
        void NavigateToExplorer(IComponent component);
        /// <summary>
        /// Returns the variant part that results from replacing the source component's part.
        /// </summary>
        IVariantPart ReplacePart(IComponent sourceComponent, IVariantPart component);
        IVariant GetVariantByName(IVariantManagerDocument document, string value);
        bool DeleteVariant(IVariantManagerDocument document, IVariant variant);
        bool RenameVariant(IVariant variant, string value);
        IVariant AddVariant(IVariantManagerDocument document, string value);

        /// <summary>
        /// Ordering used to sort groups in the view.
        /// </summary>
        IComparer<object> GetGroupComparer();

        void SetVariantForComponent(IVariantComponent component, IVariant variant, IVariantPart part);

        /// <summary>
        /// Asynchronous refresh of the document's state from the project.
        /// </summary>
        Task UpdateState(IVariantManagerDocument document);

        void ShowDrawingStyles();

        /// <summary>
        /// When showOnlyVaried is true, the report shows only components that differ between
        /// variants.
        /// </summary>
        void ShowReport(IVariantManagerDocument document, IReadOnlyCollection<IVariant> variants, bool showOnlyVaried);

        IReadOnlyCollection<IParameter> GetProjectParameters(IVariantManagerDocument variantManagerDocument);
        
        // Сохранение выделенных компонентов в .txt
        void SaveToTxt(SaveVariantArg[] variantArgs, string[] variantNames);
        
        // Проверка компонента на возможность вариации
        bool HasComponentVariations(IVariantManagerDocument document, IVariant variant);

        // Получение базового варианта
        IVariant GetOriginalBaseVariant(IVariantManagerDocument document);

        /// <summary>
        /// Генерирует и открывает отчет быстрого просмотра
        /// </summary>
        /// <param name="source">Заголовки и элементы отчета быстрого просмотра</param>
        void ShowQuickReport(IQuickReportSource source);

        /// <summary>
        /// Переименовывает параметр варианта
        /// </summary>
        /// <param name="parameter">Параметр варианта</param>
        /// <param name="name">Новое имя параметра</param>
        void RenameParameter(IParameter parameter, string name);

        /// <summary>
        /// Устанавливает значение параметра для варианта
        /// </summary>
        /// <param name="parameter">Параметр варианта</param>
        /// <param name="value">Значение параметра</param>
        void SetParameterValue(IParameter parameter, object value);

        /// <summary>
        /// Добавляет новый параметр к варианту
        /// </summary>
        /// <param name="document"><see cref="IVariantManagerDocument"/></param>
        /// <param name="variant">Вариант, к которому добавляется новый параметр</param>
        /// <returns>Новый параметр</returns>
        IParameter AddVariantParameter(IVariantManagerDocument document, IVariant variant);

        /// <summary>
        /// Удаляет параметр из варианта
        /// </summary>
        /// <param name="document"><see cref="IVariantManagerDocument"/></param>
        /// <param name="variant">Вариант, который будет удаляться</param>
        /// <param name="parameter">Параметр, который будет удаляться</param>
        void DeleteVariantParameter(IVariantManagerDocument document, IVariant variant, IParameter parameter);

        /// <summary>
        /// Устанавливает значение параметра для компонента
        /// </summary>
        /// <param name="originalParameter">Реальный(Оригинальный) параметр</param>
        /// <param name="variantPart">Вариант компонента</param>
        /// <param name="parameter">Параметр, которому присваивается значение</param>
        /// <param name="value">Значение для данного параметра</param>
        void SetParameterValue(IParameter originalParameter, IVariantPart variantPart, IParameter parameter, object value);

        /// <summary>
        /// Устанавливает имя параметра для варианта
        /// </summary>
        /// <param name="parameter">Параметр варианта</param>
        /// <param name="name">Имя параметра</param>
        void SetVariantParameterName(IParameter parameter, string name);

        /// <summary>
        /// Устанавливает значение параметра для варианта
        /// </summary>
        /// <param name="parameter">Параметр варианта</param>
        /// <param name="value">Значение параметра</param>
        void SetVariantParameterValue(IParameter parameter, string value);

        /// <summary>
        /// Сохраняет данные сущностей в проект
        /// </summary>
        /// <param name="document"><see cref="IVariantManagerDocument"/></param>
        void SaveToProject(IVariantManagerDocument document);

        /// <summary>
        /// Импортирует данные проекта
        /// </summary>
        /// <param name="document"><see cref="IVariantManagerDocument"/></param>
        IGroupSelectedOptionMap ImportFromProject(IVariantManagerDocument document);

        /// <summary>
        /// Создает альтернативный «Fitted state» - припаянный вариант
        /// </summary>
        /// <param name="component">«Компонент варианта» (см. <see cref="IVariantComponent"/>)</param>
        /// <param name="variant">Альтернативная опция</param>
        /// <returns>«припаянный вариант», он же <see cref="IVariantPart"/></returns>
        IVariantPart CreateAlternateFittedPart(IVariantComponent component, IVariant variant);

        /// <summary>
        /// May return null when the part has no parameter with that name.
        /// </summary>
        IParameter GetParameterByName(IVariantPart variantPart, string parameterName);

        /// <summary>
        /// Получает уникальный список значений, которые параметр компонента может принимать для других сущностей
        /// (не для той сущности, по которой он загружен в реализации интерфейса <see cref="IComponent"/>)
        /// </summary>
        /// <param name="component">Компонент, сущность</param>
        /// <param name="parameter">Параметр компонента</param>
        /// <returns>Уникальное значение, которое параметр компонента может принимать для других сущностей</returns>
        HashSet<string> GetParameterEntities(IComponent component, IParameter parameter);

        void ShowProperties();

        /// <summary>
        /// Устанавливает опцию для компонента варианта
        /// </summary>
        /// <param name="component">Компонент варианта</param>
        /// <param name="variant">Вариант компонента</param>
        /// <param name="option">Опция</param>
        void SetOptionForVariantComponent(IVariantComponent component, IVariant variant, IOption option);

        /// <summary>
        /// Устанавливает признак, указывающий, будет ли создан вариант для выходных данных привязанных к плате
        /// </summary>
        /// <param name="variant">Вариант опции</param>
        /// <param name="value">Признак, указывающий, будет ли создан вариант для выходных данных привязанных к плате</param>
        void SetAllowForFabricationOutputsForVariant(IVariant variant, bool value);

        /// <summary>
        /// Устанавливает признак учета варианта при создании результирующего компонента печатной платы
        /// </summary>
        /// <param name="variant">Вариант опции</param>
        /// <param name="value">Признак учета варианта при создании результирующего компонента печатной платы</param>
        void SetAllowForPasteMaskForVariant(IVariant variant, bool value);

        /// <summary>
        /// Получает ипоказывает, доступен ли признак «Allow For Paste Mask»
        /// </summary>
        /// <returns>Признак «Allow For Paste Mask»</returns>
        bool GetIsPasteMaskForVariantsAvailable();
    }
}
