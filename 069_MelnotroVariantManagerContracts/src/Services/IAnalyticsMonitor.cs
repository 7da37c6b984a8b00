namespace Melnotro.VariantManager.Contracts.Services
{
	/// <summary>
	/// Сервис сбора статистики работы с расширением
	/// </summary> 
	public interface IAnalyticsMonitor
	{
		/// <summary>
		/// Зарегистрировать использование фичи
		/// </summary>
		/// <param name="feature">имя фичи</param>
		void TrackFeature(string feature);
		
		/// <summary>
		/// Отметить начало выполнения долгосрочной операции
		/// </summary>
		/// <param name="feature">Имя фичи</param>
		void TrackFeatureStart(string feature);

		/// <summary>
		/// Отметить завершение выполнения долгосрочной операции
		/// </summary>
		/// <param name="feature">Имя фичи</param>
		void TrackFeatureStop(string feature);

		/// <summary>
		/// Отметить отмену долгосрочной операции
		/// </summary>
		/// <param name="feature">Имя фичи</param>
		void TrackFeatureCancel(string feature);

		/// <summary>
		/// Отметить числовую характеристику
		/// </summary>
		/// <param name="name">Название характеристики</param>
		/// <param name="value">Значение характеристики</param>
		void TrackValue(string name, int value);

		/// <summary>
		/// Отметить логическую характеристику
		/// </summary>
		/// <param name="name">Название характеристики</param>
		/// <param name="value">Значение характеристики</param>
		void TrackValueBoolean(string name, bool value);
	}
}
