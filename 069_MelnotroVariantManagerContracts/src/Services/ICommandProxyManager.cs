using System.Collections.Generic;
using System.Windows.Input;

namespace Melnotro.VariantManager.Contracts.Services
{
	/// <summary>
	/// Определяет представление менеджера по работе с CommandProxyManager. Под CommandProxyManager понимается класс Melnotro.UX.ApplicationLibrary.CmdProxyManager
	/// Данный менеджер введен как промежуточный для реализации связи между сервисами и интерфейсом пользователя и небходит для вызова команд из плагина.
	/// </summary>
	public interface ICommandProxyManager
	{
		/// <summary>
		/// Регистрация команды
		/// </summary>
		/// <param name="commandName">Имя команды</param>
		/// <param name="command">Команда</param>
		void RegisterCommand(string commandName, ICommand command);

		/// <summary>
		/// Регистрация команды
		/// </summary>
		/// <param name="commandName">Имя команды</param>
		/// <param name="command">Команда</param>
		/// <param name="state">Состояния, которые будут возвращать внешние приложения при вызове GetCommandState</param>
		void RegisterCommand(string commandName, ICommand command, Dictionary<string, object> state);

		/// <summary>
		/// Существует ли Регистрация команды
		/// </summary>
		/// <param name="commandName">Имя команды</param>
		/// <returns>Существует ли Регистрация команды</returns>
		bool IsCommandRegistered(string commandName);

		/// <summary>
		/// Отменяет ранее выполненную регистрацию команды
		/// </summary>
		/// <param name="commandName">Имя команды</param>
		void UnRegisterCommand(string commandName);

		/// <summary>
		/// Выполняет команду
		/// </summary>
		/// <param name="commandName">Имя команды</param>
		/// <param name="parameters">Параметры команды</param>
		void ExecuteCommand(string commandName, object parameters);

		/// <summary>
		/// Разрешать ли выполнение команды при нажатии на кнопку на панели инструментов
		/// </summary>
		/// <param name="commandName">Имя команды</param>
		/// <param name="parameters">Параметры команды</param>
		/// <returns>Разрешить ли выполнение команды</returns>
		bool CanExecuteCommand(string commandName, object parameters);

		/// <summary>
		/// Получить шаблон состояния для команды. Если состояние не надо передавать - возвращать null
		/// </summary>
		/// <param name="commandName">Имя команды</param>
		/// <returns></returns>
		Dictionary<string, object> GetCommandState(string commandName);
	}
}
