using System;

namespace Melnotro.VariantManager.Contracts.Services
{
	/// <summary>
	/// Сервис, отвечающий за работу с пользовательскими настройками
	/// </summary>
	public interface ISettingsService
	{
		/// <summary>
		/// Считывает параметр из реестра
		/// </summary>
		/// <param name="sectionName">имя ветки реестра</param>
		/// <param name="parameterName">имя параметра</param>
		/// <returns>значение параметра</returns>
		string ReadSection(String sectionName, String parameterName);

		/// <summary>
		/// Записывает параметр в реестр
		/// </summary>
		/// <param name="sectionName">имя ветки реестра</param>
		/// <param name="parameterName">имя параметра</param>
		/// <param name="parameterValue">значение параметра</param>
		void WriteSection (String sectionName, String parameterName, String parameterValue);
	}
}
