using System;
using System.Windows;

namespace Melnotro.VariantManager.Contracts.Services
{
    /// <summary>
    /// Сервис, свойственный виду взаимодействия с пользователем
    /// </summary>
    public interface IUIService
    {
        /// <summary>
        /// Открывает новое окно, используя новую фабрику окна, в качестве модального окна.
        /// Примечание: фабрика окон потребуется из-за неспособности повторно открыть закрытое диалоговое окно
        /// </summary>
        /// <param name="factory">Фабрика окон</param>
        /// <returns>Закрыто ли окно без потери фокуса</returns>
        bool? ShowDialog(Func<Window> factory);

        /// <summary>
        /// Открывает новое окно, используя новую фабрику окна, как не модальное окно.
        /// Примечание: фабрика окон потребуется из-за неспособности повторно открыть закрытое диалоговое окно
        /// </summary>
        /// <param name="factory">Фабрика окон</param>
        void Show(Func<Window> factory);
    }
}
